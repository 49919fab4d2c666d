/*
 * Reads and writes entities as JSON with Newtonsoft.Json, and adds the version converter only when
 * writing.
 */
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DeepL.Persistence;
public sealed class JsonPersistenceSerializer : ISerializer {
    private static readonly Encoding encoding = Encoding.UTF8;
    private static readonly int bufferSize = 65536;

    public T Deserialize<T>(Stream stream) {
        // leaveOpen is true, so the caller's stream stays open; BOM detection is off.
        using (var sr = new StreamReader(stream, encoding, false, bufferSize, true))
        using (var jsonTextReader = new JsonTextReader(sr)) {
            var serializer = new JsonSerializer();
            // A JSON null becomes an InvalidDataException.
            return serializer.Deserialize<T>(jsonTextReader) ?? throw new InvalidDataException();
        }
    }

    public void Serialize<T>(T entity, Stream stream) {
        // Unlike reading, disposing this writer also closes the stream passed in.
        using (var sw = new StreamWriter(stream))
        using (var jsonTextWriter = new JsonTextWriter(sw)) {
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new VersionConverter());
            serializer.Serialize(jsonTextWriter, entity);
        }
    }
}
