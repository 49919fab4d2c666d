using System;
using System.IO;
using System.Text;

using Xunit;

namespace DeepL.Persistence.Tests;
/// <summary>
/// Checks that JsonPersistenceSerializer writes a Version as a quoted string and reads the record
/// back as an equal value. It also checks that a JSON null document is rejected with
/// InvalidDataException rather than yielding a null entity.
/// </summary>
public class JsonPersistenceSerializerTests {
    public record Sample(string Name, int Count, Version Version);

    [Fact]
    public void WritesVersionAsTextAndReadsEntityBack() {
        var serializer = new JsonPersistenceSerializer();
        var sample = new Sample("de", 3, new Version(1, 2, 3));
        var written = new MemoryStream();
        serializer.Serialize(sample, written);
        var json = written.ToArray();

        // Version 1.2.3 should appear as the string "1.2.3", not as an object of its parts.
        Assert.Contains("\"1.2.3\"", Encoding.UTF8.GetString(json));
        Assert.Equal(sample, serializer.Deserialize<Sample>(new MemoryStream(json)));
    }

    [Fact]
    public void NullThrowsInvalidData() {
        var stream = new MemoryStream(Encoding.UTF8.GetBytes("null"));
        Assert.Throws<InvalidDataException>(() => new JsonPersistenceSerializer().Deserialize<Sample>(stream));
    }
}
