/*
 * Gives out streams for reading, writing or both; using None is a compile error.
 */
using System;
using System.IO;

namespace DeepL.Persistence;
[Flags]
public enum StreamMode {
    [Obsolete("not supported", true)]
    None = 0,
    Read = 1,
    Write = 2,
    ReadWrite = Read | Write
}

public interface IStreamProvider {
    Stream GetStream(StreamMode mode);
}
