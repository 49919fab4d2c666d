namespace DeepL.Persistence;

class AssemblyInfo {}
