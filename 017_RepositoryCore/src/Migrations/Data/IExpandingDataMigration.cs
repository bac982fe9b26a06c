/*
 * Marks a data migration as expanding, adding no members to IDataMigrationBase.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Migrations.Data
{
    public interface IExpandingDataMigration : IDataMigrationBase
    {
    }
}
