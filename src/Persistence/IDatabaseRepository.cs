using System.Collections.Generic;

namespace DeepL.Persistence;
//#274: without interface, can't create mocks
//      it also hides some of the database functionality from the
//      outside, just to be on the save side
public interface IDatabaseRepository<T> {
    /// <summary>
    /// In DatabaseRepository, every other member does nothing until Open has succeeded.
    /// </summary>
    void Open();
    void Insert(T item);
    void Update(T item);
    IList<T> SelectAll();
    void Delete(T item);
    void DeleteAll();
}
