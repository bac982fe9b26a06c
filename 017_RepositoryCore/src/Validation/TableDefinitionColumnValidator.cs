/*
 * Validates a TableDefinitionColumn only through its List entries. Each TableDefinitionListColumn
 * goes to the injected validator, and every rule it reports is yielded in turn, in list order.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class TableDefinitionColumnValidator : PersistenceValidator<TableDefinitionColumn>
  {
    private readonly IEntityValidator<TableDefinitionListColumn> _validatorList;

    protected override IEnumerable<IBrokenRule> ValidatePersistence(TableDefinitionColumn entity, ValidatorPersistenceOperation operation)
    {
      // List must be non-null; an empty list yields no rules.
      foreach (TableDefinitionListColumn item in entity.List)
      {
        IEnumerable<IBrokenRule> brokenRules;
        // Rules arrive through the out parameter and are passed on before the next entry is
        // validated.
        _validatorList.ValidatePersistence(item, operation, out brokenRules);

        foreach (IBrokenRule brokenRule in brokenRules)
          yield return brokenRule;
      }
    }

    public TableDefinitionColumnValidator(IEntityValidator<TableDefinitionListColumn> validatorList)
    {
      _validatorList = validatorList;
    }
  }
}
