/*
 * Stores models as DTOs in a LiteDB collection, using the subclass's ToDto and ToModel to convert
 * each way and GetId to pick the key for deletes. Call Open first: until the table has been
 * obtained, every operation does nothing and SelectAll returns an empty list. Subclasses can add
 * steps before and after opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DeepL.Utilities.Logging;

using LiteDB;

namespace DeepL.Persistence.Translations;
public abstract class DatabaseRepository<TDto, TModel>: IDatabaseRepository<TModel>, IDisposable {
    private readonly string databaseFile;
    private readonly ILogger logger;
    private ILiteDatabase? database;
    private ILiteCollection<TDto>? table;

    protected DatabaseRepository(string databaseFile, ILogger logger) {
        this.databaseFile = databaseFile;
        this.logger = logger;
    }

    /// <summary>
    /// Both hooks run on every call, even when the database is already open.
    /// </summary>
    public void Open() {
        OnBeforeOpenDatabase();
        OpenDatabase();
        OnAfterOpenDatabase();
    }

    private void OpenDatabase() {
        // When Open is called again, the existing connection is kept.
        if (database != null) {
            return;
        }

        try {
            database = new LiteDatabase(databaseFile);
            table = database.GetCollection<TDto>();
        } catch (Exception ex) {
            //#290: if the database file cannot be opened, it needs to be
            //      reported but that shouldn't crash the app
            logger.Error("Could not open database for {Type}: {Exception}", typeof(TDto).Name, ex);
        }
    }

    protected abstract TDto ToDto(TModel model);
    protected abstract TModel ToModel(TDto dto);
    protected abstract BsonValue GetId(TDto dto);

    public void Insert(TModel item) {
        table?.Insert(ToDto(item));
    }

    public void Update(TModel item) {
        table?.Update(ToDto(item));
    }

    public IList<TModel> SelectAll() {
        // The query results are materialized first, so ToModel runs on objects in memory.
        return table?.Query()
               .ToList()
               .Select(ToModel)
               .ToList()
               ?? new List<TModel>();
    }

    public void Delete(TModel item) {
        // The item is converted to a DTO only so that its id can be read.
        var dto = ToDto(item);
        var id = GetId(dto);
        table?.Delete(id);
    }

    public void DeleteAll() {
        table?.DeleteAll();
    }

    public void Dispose() {
        database?.Dispose();
    }

    protected virtual void OnBeforeOpenDatabase() { }
    protected virtual void OnAfterOpenDatabase() { }
}
