/*
 * Accepts every TableDefinitionListColumn: yield break makes the method an iterator that returns
 * an empty sequence, so any caller gets no rules.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class TableDefinitionListColumnValidator : PersistenceValidator<TableDefinitionListColumn>
  {
    protected override IEnumerable<IBrokenRule> ValidatePersistence(TableDefinitionListColumn entity, ValidatorPersistenceOperation operation)
    {
      yield break;
    }
  }
}
