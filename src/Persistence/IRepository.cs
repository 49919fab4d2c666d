/*
 * Combines the entity-loading and entity-changing contracts into one repository interface.
 */
namespace DeepL.Persistence;
public interface IRepository<T> : IChangeEntity<T>, ILoadEntity<T> {
}
