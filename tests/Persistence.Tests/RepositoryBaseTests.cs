using System;
using System.IO;

using Xunit;

namespace DeepL.Persistence.Tests;
/// <summary>
/// Tests RepositoryBase with a JSON settings repository over a temporary file. The repository's
/// migration step always sets Version to 2, so every load should end with Version 2. A broken file
/// and an unreachable path must each log one entry rather than throw. The first gives an error and
/// the second a warning.
/// </summary>
public class RepositoryBaseTests : IDisposable {
    public class Settings {
        public string Language { get; set; } = "en";
        public int Version { get; set; }
    }

    private class FileStreamProvider(string path) : IStreamProvider {
        /// <summary>
        /// Read mode also uses OpenOrCreate, so an empty temporary file reads as zero bytes instead
        /// of failing.
        /// </summary>
        public Stream GetStream(StreamMode mode) =>
            new FileStream(path, mode == StreamMode.Write ? FileMode.Create : FileMode.OpenOrCreate);
    }

    private class SettingsRepository(string path, RecordingLogger logger)
        : RepositoryBase<Settings>(new FileStreamProvider(path), new JsonPersistenceSerializer(), logger) {
        public override Settings Entity { get; set; } = new();

        /// <summary>
        /// Setting a fixed value makes it visible that the migration ran on load.
        /// </summary>
        protected override Settings MigrationStep(Settings loadedEntity) {
            loadedEntity.Version = 2;
            return loadedEntity;
        }
    }

    /// <summary>
    /// GetTempFileName creates an empty file, which is the empty store the first test loads.
    /// </summary>
    private readonly string path = Path.GetTempFileName();
    private readonly RecordingLogger logger = new();

    public void Dispose() => File.Delete(path);

    [Fact]
    public void EmptyStoreLoadsMigratedDefaultsAndSavedValuesLoadAgain() {
        var repository = new SettingsRepository(path, logger);
        repository.Load();
        Assert.Equal(("en", 2), (repository.Entity.Language, repository.Entity.Version));

        // The saved Version is 0, so the reloaded value of 2 can only come from migration.
        repository.Entity = new Settings { Language = "ja" };
        repository.Save();
        var reloaded = new SettingsRepository(path, logger);
        reloaded.Load();

        Assert.Equal(("ja", 2), (reloaded.Entity.Language, reloaded.Entity.Version));
        Assert.Empty(logger.Levels);
    }

    [Fact]
    public void FailuresAreLoggedNotThrown() {
        File.WriteAllText(path, "{ broken");
        new SettingsRepository(path, logger).Load();
        // The parent "directory" is the temporary file itself, so the path cannot be opened; the
        // test expects a warning for this.
        new SettingsRepository(Path.Combine(path, "missing", "settings.json"), logger).Load();

        Assert.Equal(new[] { "Error", "Warning" }, logger.Levels);
    }
}
