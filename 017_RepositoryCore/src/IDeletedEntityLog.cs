/*
 * Records deleted entities in a table and lists them by type, with optional filters for deleting
 * user, start date, skip/take paging and ID.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core
{
    public interface IDeletedEntityLog
    {
        void CreateTable();
        void Log(IList<IPersistableObject> deletedEntity);

        List<DeletedEntityInfo> GetAll(string type, string deletedByUser = null, DateTime deletedFromDate = default(DateTime),
            int skip = 0, int take = 0, Guid id = new Guid());
    }
}
