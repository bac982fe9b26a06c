namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Resources;
    
    public sealed partial class CleanupForContentServiceMigration : DbMigration, IMigrationMetadata
    {
        [Serializable]
        private sealed partial class aaz
        {
            internal fu<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateLimitedStringColumns(ColumnBuilder c)
            {
                ColumnModel idColumn = c.Guid(nullable: false);
                ColumnModel flagColumn = c.Boolean(nullable: false);
                ColumnModel firstDate = c.DateTime(nullable: false);
                ColumnModel secondDate = c.DateTime(nullable: false);
                ColumnModel thirdDate = c.DateTime(nullable: false);
                ColumnModel nameColumn = c.String(nullable: false);

                return new fu<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(idColumn, flagColumn, firstDate, secondDate, thirdDate, nameColumn, c.String(maxLength: 256), c.Boolean(nullable: false));
            }

            internal di<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateBaseColumns(ColumnBuilder c)
            {
                return new di<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(nullable: false));
            }

            internal fv<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateCounterColumns(ColumnBuilder c)
            {
                return new fv<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(nullable: false), c.Int(nullable: false), c.Int(nullable: false), c.Int(nullable: false), c.Int(nullable: false), c.Int(nullable: false), c.Int(nullable: false), c.Int(nullable: false));
            }

            internal fw<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateExtendedColumns(ColumnBuilder c)
            {
                ColumnModel idColumn = c.Guid(nullable: false);
                ColumnModel firstFlag = c.Boolean(nullable: false);
                ColumnModel firstDate = c.DateTime(nullable: false);
                ColumnModel secondDate = c.DateTime(nullable: false);
                ColumnModel thirdDate = c.DateTime(nullable: false);
                ColumnModel nameColumn = c.String(nullable: false);
                ColumnModel firstCount = c.Int(nullable: false);
                ColumnModel secondFlag = c.Boolean(nullable: false);
                ColumnModel secondCount = c.Int(nullable: false);
                ColumnModel thirdCount = c.Int(nullable: false);
                ColumnModel thirdFlag = c.Boolean(nullable: false);
                ColumnModel fourthCount = c.Int(nullable: false);
                ColumnModel limitedText = c.String(maxLength: 256);
                ColumnModel fifthCount = c.Int(nullable: false);
                ColumnModel sixthCount = c.Int(nullable: false);
                ColumnModel seventhCount = c.Int(nullable: false);
                ColumnModel fourthFlag = c.Boolean(nullable: false);
                ColumnModel eighthCount = c.Int(nullable: false);

                return new fw<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(idColumn, firstFlag, firstDate, secondDate, thirdDate, nameColumn, firstCount, secondFlag, secondCount, thirdCount, thirdFlag, fourthCount, limitedText, fifthCount, sixthCount, seventhCount, fourthFlag, eighthCount, c.Int(nullable: false));
            }

            internal di<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateSecondBaseColumns(ColumnBuilder c)
            {
                return new di<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(nullable: false));
            }

            internal fj<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreatePairCounterColumns(ColumnBuilder c)
            {
                return new fj<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(nullable: false), c.Int(nullable: false), c.Int(nullable: false));
            }

            internal fx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CreateSingleCounterColumns(ColumnBuilder c)
            {
                return new fx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(nullable: false), c.Int(nullable: false));
            }
        }
    }
}
