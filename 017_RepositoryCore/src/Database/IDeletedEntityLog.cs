/*
 * Records deleted persisted entities in a table and supports querying, trimming and measuring that
 * log.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Repository.Core.Database
{
    public interface IDeletedEntityLog
    {
        void CreateTable();
        void Log(IList<IPersistableObject> deletedEntity);
        /// <summary>
        /// The optional filters default to null, DateTime.MinValue, zero and Guid.Empty.
        /// </summary>
        List<DeletedEntityInfo> GetAll(string type, string deletedByUser = null, DateTime deletedFromDate = default, int skip = 0, int take = 0, Guid id = default);
        int Delete(int limit);
        int Delete(DateTime end, int limit);
        bool TryGetSizeInMegaBytes(out long size);
        bool TryGetCount(out long count);
        void InitializeLogging();
    }
}
