/*
 * Validates a TableDefinition by passing each of its Columns to the injected column validator and
 * re-yielding the collected rules in column order. The definition itself has no field checks, so
 * its rules come only from its columns.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class TableDefinitionValidator : PersistenceValidator<TableDefinition>
  {
    private readonly IEntityValidator<TableDefinitionColumn> _validatorColumns;

    protected override IEnumerable<IBrokenRule> ValidatePersistence(TableDefinition entity, ValidatorPersistenceOperation operation)
    {
      // Columns must be non-null; an empty collection yields no rules.
      foreach (TableDefinitionColumn item in entity.Columns)
      {
        IEnumerable<IBrokenRule> brokenRules;
        // Rules from the column come back through the out parameter and are passed on before the
        // next column is checked.
        _validatorColumns.ValidatePersistence(item, operation, out brokenRules);

        foreach (IBrokenRule brokenRule in brokenRules)
          yield return brokenRule;
      }
    }

    public TableDefinitionValidator(IEntityValidator<TableDefinitionColumn> validatorColumns)
    {
      _validatorColumns = validatorColumns;
    }
  }
}
