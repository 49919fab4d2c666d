/*
 * Pairs a Load call with covariant, read-only access to Entity.
 */
namespace DeepL.Persistence;
public interface ILoadEntity<out T> : IHasGetEntity<T> {
    void Load();
}
