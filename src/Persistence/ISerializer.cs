/*
 * Turns an entity of any type into stream content and back.
 */
using System.IO;

namespace DeepL.Persistence;
public interface ISerializer {
    void Serialize<T>(T entity, Stream stream);

    T Deserialize<T>(Stream stream);
}
