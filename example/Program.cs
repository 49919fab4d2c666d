/*
 * A command-line tool that takes a data folder and a command, and stores settings and translations
 * there. The settings command loads settings.json through a file-backed repository and prints it.
 * When a language is given, it replaces the settings, saves them and prints them again. Every
 * other command opens translations.db as a database repository, applies at most one change and
 * then lists all stored translations. Warnings and errors from both repositories go to standard
 * error through ConsoleLogger.
 */
using System;
using System.IO;

using DeepL.Persistence;
using DeepL.Persistence.Translations;
using DeepL.Utilities.Logging;

using LiteDB;

// The number of arguments a command needs, counting the folder and the command name. For example,
// "update" needs folder, command, id, source and translation, which is 5. An unknown command, or
// fewer than two arguments, gives -1.
var needed = args.Length < 2 ? -1 : args[1] switch {
    "settings" or "list" or "clear" => 2, "delete" => 3, "add" => 4, "update" => 5, _ => -1
};
// Arguments beyond the needed count are ignored rather than rejected.
if (needed < 0 || args.Length < needed) {
    Console.Error.WriteLine("usage: <folder> settings [language] [version] | add <source> <translation> | update <id> <source> <translation> | delete <id> | clear | list");
    return 1;
}
var logger = new ConsoleLogger();

if (args[1] == "settings") {
    var settings = new SettingsRepository(Path.Combine(args[0], "settings.json"), logger);
    settings.Load();
    PrintSettings(settings.Entity);
    // A new Settings object replaces the loaded one. When no version argument is given, the
    // version just loaded is kept. Version.Parse throws on malformed text.
    if (args.Length > 2) {
        settings.Entity = new Settings {
            TargetLanguage = args[2],
            Version = args.Length > 3 ? Version.Parse(args[3]) : settings.Entity.Version
        };
        settings.Save();
        PrintSettings(settings.Entity);
    }
    return 0;
}

// The repository is disposed when the top-level program returns.
using var translations = new TranslationRepository(Path.Combine(args[0], "translations.db"), logger);
translations.Open();
switch (args[1]) {
    case "add": translations.Insert(new Translation(0, args[2], args[3])); break;
    case "update": translations.Update(new Translation(int.Parse(args[2]), args[3], args[4])); break;
    // Only the id comes from the command line, so the source and translation are left empty.
    case "delete": translations.Delete(new Translation(int.Parse(args[2]), "", "")); break;
    case "clear": translations.DeleteAll(); break;
}
// The listing runs after every command, so "clear" prints nothing and "list" is just this loop.
foreach (var translation in translations.SelectAll()) {
    Console.WriteLine($"{translation.Id}\t{translation.Source}\t{translation.Translated}");
}
return 0;

static void PrintSettings(Settings settings) =>
    Console.WriteLine($"language: {settings.TargetLanguage}, version: {settings.Version}");

/// <summary>
/// Writes the level and the unformatted template, followed by the property values joined with
/// commas inside brackets.
/// </summary>
class ConsoleLogger : ILogger {
    public void Warning(string messageTemplate, params object[] propertyValues) => Write("warning", messageTemplate, propertyValues);
    public void Error(string messageTemplate, params object[] propertyValues) => Write("error", messageTemplate, propertyValues);

    private static void Write(string level, string messageTemplate, object[] propertyValues) =>
        Console.Error.WriteLine($"{level}: {messageTemplate} [{string.Join(", ", propertyValues)}]");
}

/// <summary>
/// In Read mode the file must already exist and is opened read-only. In Write mode it is truncated
/// or created. Any other mode opens the file, or creates it if it is missing.
/// </summary>
class FileStreamProvider(string path) : IStreamProvider {
    public Stream GetStream(StreamMode mode) => mode switch {
        StreamMode.Read => new FileStream(path, FileMode.Open, FileAccess.Read),
        StreamMode.Write => new FileStream(path, FileMode.Create),
        _ => new FileStream(path, FileMode.OpenOrCreate)
    };
}

class Settings {
    public string? TargetLanguage { get; set; }
    public Version? Version { get; set; }
}

class SettingsRepository(string file, ILogger logger)
    : RepositoryBase<Settings>(new FileStreamProvider(file), new JsonPersistenceSerializer(), logger) {
    /// <summary>
    /// A default instance, so Entity is never null before Load runs.
    /// </summary>
    public override Settings Entity { get; set; } = new();
}

record Translation(int Id, string Source, string Translated);

class TranslationDto {
    public int Id { get; set; }
    public string Source { get; set; } = "";
    public string Translated { get; set; } = "";
}

/// <summary>
/// Maps between the immutable record and a mutable DTO, and GetId hands the DTO's Id to LiteDB as
/// the key.
/// </summary>
class TranslationRepository(string file, ILogger logger) : DatabaseRepository<TranslationDto, Translation>(file, logger) {
    protected override TranslationDto ToDto(Translation model) =>
        new() { Id = model.Id, Source = model.Source, Translated = model.Translated };
    protected override Translation ToModel(TranslationDto dto) => new(dto.Id, dto.Source, dto.Translated);
    protected override BsonValue GetId(TranslationDto dto) => dto.Id;
}
