/*
 * Merges the get-only and set-only Entity members into one read-write property.
 */
namespace DeepL.Persistence;
public interface IChangeEntity<T> : IHasSetEntity<T>, IHasGetEntity<T>, ISaveEntity<T> {
    new T Entity { get; set; }
}
