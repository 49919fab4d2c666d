/*
 * Tests DatabaseRepository through a small note repository backed by a temporary LiteDB file. The
 * first test checks that inserts, updates and deletes survive closing and reopening the file, and
 * that DeleteAll empties it, all without logging. The second test expects an unopenable path to
 * log exactly one error. It also expects later calls to do nothing instead of throwing.
 */
using System;
using System.IO;

using DeepL.Persistence.Translations;

using LiteDB;

using Xunit;

namespace DeepL.Persistence.Tests;
public class DatabaseRepositoryTests : IDisposable {
    public record Note(int Id, string Text);

    public class NoteDto {
        public int Id { get; set; }
        public string Text { get; set; } = "";
    }

    private class NoteRepository(string file, RecordingLogger logger) : DatabaseRepository<NoteDto, Note>(file, logger) {
        protected override NoteDto ToDto(Note model) => new() { Id = model.Id, Text = model.Text };
        protected override Note ToModel(NoteDto dto) => new(dto.Id, dto.Text);
        protected override BsonValue GetId(NoteDto dto) => dto.Id;
    }

    /// <summary>
    /// A fresh GUID path for each test instance keeps the tests from sharing a database, and
    /// Dispose deletes the file afterwards.
    /// </summary>
    private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
    private readonly RecordingLogger logger = new();

    public void Dispose() => File.Delete(path);

    private NoteRepository Open() {
        var repository = new NoteRepository(path, logger);
        repository.Open();
        return repository;
    }

    [Fact]
    public void KeepsRecordsAcrossOpens() {
        using (var repository = Open()) {
            repository.Insert(new Note(1, "one"));
            repository.Insert(new Note(2, "two"));
            repository.Update(new Note(1, "eins"));
            // Only the id should matter for a delete, yet the full record is passed.
            repository.Delete(new Note(2, "two"));
        }

        using (var repository = Open()) {
            // After reopening, only note 1, carrying its updated text, should remain.
            Assert.Equal(new[] { new Note(1, "eins") }, repository.SelectAll());
            repository.DeleteAll();
            Assert.Empty(repository.SelectAll());
        }
        Assert.Empty(logger.Levels);
    }

    [Fact]
    public void UnopenableFileIsLoggedAndCallsDoNothing() {
        // The directory "missing" lies under a file path that does not exist, so the database
        // cannot be created.
        using var repository = new NoteRepository(Path.Combine(path, "missing", "x.db"), logger);
        repository.Open();
        repository.Insert(new Note(1, "one"));

        Assert.Empty(repository.SelectAll());
        Assert.Equal(new[] { "Error" }, logger.Levels);
    }
}
