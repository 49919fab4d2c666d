using System.Collections.Generic;

using DeepL.Utilities.Logging;

namespace DeepL.Persistence.Tests;
/// <summary>
/// A test logger that keeps only the level name of each call, in call order, for sequence
/// assertions.
/// </summary>
public sealed class RecordingLogger : ILogger {
    public List<string> Levels { get; } = new();

    public void Warning(string messageTemplate, params object[] propertyValues) => Levels.Add("Warning");
    public void Error(string messageTemplate, params object[] propertyValues) => Levels.Add("Error");
}
