/*
 * Read-only, covariant access to an entity, so a derived type can stand in for its base.
 */
namespace DeepL.Persistence;
public interface IHasGetEntity<out T> {
    T Entity { get; }
}
