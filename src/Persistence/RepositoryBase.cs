/*
 * Loads and saves one entity through a stream provider and a serializer, and logs failures instead
 * of throwing them. Load opens a read-write stream, writes "{}" into it if it is seekable and
 * empty, deserializes it, passes the result through MigrationStep and only then assigns Entity.
 * Save serializes the current Entity into a write stream.
 */
using System;
using System.IO;
using System.Text;

using DeepL.Utilities.Logging;

namespace DeepL.Persistence;

public abstract class RepositoryBase<T>: IRepository<T> {
    private readonly IStreamProvider streamProvider;
    private readonly ISerializer serializer;
    private readonly ILogger logger;

    public abstract T Entity { get; set; }

    protected RepositoryBase(IStreamProvider streamProvider, ISerializer serializer, ILogger logger) {
        this.streamProvider = streamProvider;
        this.serializer = serializer;
        this.logger = logger;
    }

    /// <summary>
    /// Subclasses can override this to adapt loaded data; by default the data is returned as it is.
    /// </summary>
    protected virtual T MigrationStep(T loadedEntity) {
        return loadedEntity;
    }

    private void InitializeStream(Stream stream) {
        // A non-seekable stream can't be rewound, and a non-empty one already has content.
        if (!stream.CanSeek || stream.Length > 0) {
            return;
        }

        var defaultContent = Encoding.UTF8.GetBytes("{}");
        stream.Write(defaultContent, 0, defaultContent.Length);
        stream.Flush();
        // Rewinds so that the deserializer reads the empty object from its first byte.
        stream.Seek(0, SeekOrigin.Begin);
    }

    internal void LoadCore() {
        using (var stream = streamProvider.GetStream(StreamMode.ReadWrite)) {
            InitializeStream(stream);
            Entity = MigrationStep(serializer.Deserialize<T>(stream));
        }
    }

    internal void SaveCore() {
        using (var stream = streamProvider.GetStream(StreamMode.Write)) {
            serializer.Serialize(Entity, stream);
        }
    }

    public void Load() {
        try {
            LoadCore();
        } catch (IOException ex) {
            logger.Warning("Exception during loading options: {Exception}", ex);
        } catch (Exception ex) {
            logger.Error("Exception during loading options: {Exception}", ex);
        }
    }

    public void Save() {
        try {
            SaveCore();
        } catch (IOException ex) {
            logger.Warning("Exception during saving options: {Exception}", ex);
        } catch (Exception ex) {
            logger.Error("Exception during saving options: {Exception}", ex);
        }
    }
}
