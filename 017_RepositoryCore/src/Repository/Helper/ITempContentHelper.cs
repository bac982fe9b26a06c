/*
 * Two overloads accept either a single TempContent or a sequence of them for file deletion.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    public interface ITempContentHelper
    {
        void TryDeleteTempContentFiles(TempContent itemToDelete);

        void TryDeleteTempContentFiles(IEnumerable<TempContent> items);
    }
}
