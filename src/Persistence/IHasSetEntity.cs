/*
 * Write-only, contravariant access to an entity, accepting any subtype of T.
 */
namespace DeepL.Persistence;
public interface IHasSetEntity<in T> {
    T Entity { set; }
}
