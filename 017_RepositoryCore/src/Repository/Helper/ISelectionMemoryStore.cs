/*
 * Store of Selection objects keyed by Guid with get, enumerate, existence check, add, update and
 * delete, plus a query returning selections for a given ID.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    public interface ISelectionMemoryStore
    {
        Selection Get(Guid selectionId);
        IEnumerable<Selection> GetAll();
        IEnumerable<Selection> GetContainingSelections(Guid id);
        bool Exists(Guid selectionId);
        void Add(Guid selectionId, Selection selection);
        void Delete(Guid selectionId);
        void Update(Guid selectionId, Selection selection);
    }
}
