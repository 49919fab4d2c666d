/*
 * Pairs a Save call with contravariant, write-only access to Entity.
 */
namespace DeepL.Persistence;
public interface ISaveEntity<in T> : IHasSetEntity<T> {
    void Save();
}
