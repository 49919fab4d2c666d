using System;
using System.IO;

using Xunit;

namespace DeepL.Persistence.Tests;
public class RepositoryBaseTests : IDisposable {
    public class Settings {
        public string Language { get; set; } = "en";
        public int Count { get; set; }
    }

    private class FileStreamProvider(string path) : IStreamProvider {
        public Stream GetStream(StreamMode mode) =>
            new FileStream(path, mode == StreamMode.Write ? FileMode.Create : FileMode.OpenOrCreate);
    }

    private class ThrowingStreamProvider : IStreamProvider {
        public Stream GetStream(StreamMode mode) => throw new IOException("locked");
    }

    private class SettingsRepository(IStreamProvider provider, RecordingLogger logger, int migrateTo = 0)
        : RepositoryBase<Settings>(provider, new JsonPersistenceSerializer(), logger) {
        public override Settings Entity { get; set; } = new() { Count = -1 };

        protected override Settings MigrationStep(Settings loadedEntity) {
            if (migrateTo != 0) {
                loadedEntity.Count = migrateTo;
            }
            return loadedEntity;
        }
    }

    private readonly string path = Path.GetTempFileName();
    private readonly RecordingLogger logger = new();

    public void Dispose() => File.Delete(path);

    [Fact]
    public void EmptyStoreLoadsDefaultsAndSavedValuesLoadAgain() {
        var repository = new SettingsRepository(new FileStreamProvider(path), logger);
        repository.Load();
        Assert.Equal(("en", 0), (repository.Entity.Language, repository.Entity.Count));

        repository.Entity = new Settings { Language = "ja", Count = 7 };
        repository.Save();
        var reloaded = new SettingsRepository(new FileStreamProvider(path), logger);
        reloaded.Load();

        Assert.Equal(("ja", 7), (reloaded.Entity.Language, reloaded.Entity.Count));
        Assert.Empty(logger.Levels);
    }

    [Fact]
    public void MigrationStepChangesLoadedEntity() {
        var repository = new SettingsRepository(new FileStreamProvider(path), logger, migrateTo: 2);
        repository.Load();
        Assert.Equal(2, repository.Entity.Count);
    }

    [Fact]
    public void FailuresAreLoggedNotThrown() {
        File.WriteAllText(path, "{ broken");
        new SettingsRepository(new FileStreamProvider(path), logger).Load();
        new SettingsRepository(new ThrowingStreamProvider(), logger).Load();

        Assert.Equal(new[] { "Error", "Warning" }, logger.Levels);
    }
}
