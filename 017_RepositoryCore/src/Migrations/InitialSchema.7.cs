/*
 * Supplies four static column-shape helpers for the partial InitialSchema migration. Each takes an
 * Entity Framework 6 ColumnBuilder and returns a fresh anonymous object. In that object, each
 * property name is a column name, and each builder call sets the column's type and nullability.
 * The helpers share no state and can be called in any order. Returning object hides the anonymous
 * type, so a caller gets no compile-time access to the column properties.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        #region private variables

        /// <summary>
        /// Every date column here is non-nullable, so DeletedDate, Expired and Used need a value on
        /// every row even when nothing has happened yet. ParentId is the only nullable key, because
        /// c.Guid() is called without nullable: false.
        /// </summary>
        private static object TrackedEntityColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) =>
            new
            {
                Id = c.Guid(nullable: false),
                CreatedDate = c.DateTime(nullable: false),
                ModifiedDate = c.DateTime(nullable: false),
                DeletedDate = c.DateTime(nullable: false),
                ActiveStatus = c.Int(nullable: false),
                SortOrder = c.Int(nullable: false),
                Description = c.String(),
                CreatedBy = c.Long(nullable: false),
                Name = c.String(),
                Enabled = c.Boolean(nullable: false),
                Expired = c.DateTime(nullable: false),
                Timestamp = c.DateTime(nullable: false),
                Used = c.DateTime(nullable: false),
                Key = c.String(),
                ParentId = c.Guid(),
            };

        /// <summary>
        /// All permission, list-type and date columns are non-nullable, with no defaults set.
        /// FilterKey, ClassName and ValidPeriod are strings with no maxLength, so EF6 gives them
        /// its default maximum length.
        /// </summary>
        private static object AccessRuleColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) =>
            new
            {
                Id = c.Guid(nullable: false),
                FilterKey = c.String(),
                Hierarchy = c.Boolean(nullable: false),
                AccessMode = c.Int(nullable: false),
                AccessType = c.Int(nullable: false),
                ClassName = c.String(),
                EntityGroup = c.Int(nullable: false),
                IsHidden = c.Boolean(nullable: false),
                Create = c.Int(nullable: false),
                Relate = c.Int(nullable: false),
                Delete = c.Int(nullable: false),
                Read = c.Int(nullable: false),
                Use = c.Int(nullable: false),
                Update = c.Int(nullable: false),
                Status = c.Int(nullable: false),
                Admin = c.Boolean(nullable: false),
                ListCommonType = c.Int(nullable: false),
                ListEntityType = c.Int(nullable: false),
                ListOperationType = c.Int(nullable: false),
                LongitudeDownLeft = c.Double(nullable: false),
                BuiltInRole = c.Boolean(nullable: false),
                GlobalAccess = c.Boolean(nullable: false),
                AccessCountDate = c.DateTime(nullable: false),
                AccessOverTimeDate = c.DateTime(nullable: false),
                ActivationValidUntil = c.DateTime(nullable: false),
                ValidPeriod = c.String(),
            };

        /// <summary>
        /// ClassName is the only string in these helpers with a length cap, so names over 200
        /// characters fit the other tables' ClassName but not this one. ParentId stays nullable, as
        /// in TrackedEntityColumns.
        /// </summary>
        private static object FilterColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) =>
            new
            {
                Id = c.Guid(nullable: false),
                ClassName = c.String(maxLength: 200),
                Hierarchy = c.Boolean(nullable: false),
                CreatedDate = c.DateTime(nullable: false),
                ModifiedDate = c.DateTime(nullable: false),
                DeletedDate = c.DateTime(nullable: false),
                Description = c.String(),
                ParentId = c.Guid(),
            };

        /// <summary>
        /// This helper has no ParentId or Key, so rows of this shape cannot point to a parent.
        /// CreatedBy is a non-nullable long, unlike the Guid Id.
        /// </summary>
        private static object RightColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) =>
            new
            {
                Id = c.Guid(nullable: false),
                SortOrder = c.Int(nullable: false),
                ActiveStatus = c.Int(nullable: false),
                Description = c.String(),
                EntityGroup = c.Int(nullable: false),
                ClassName = c.String(),
                Create = c.Int(nullable: false),
                CreatedBy = c.Long(nullable: false),
                Hierarchy = c.Boolean(nullable: false),
                CreatedDate = c.DateTime(nullable: false),
                ModifiedDate = c.DateTime(nullable: false),
                DeletedDate = c.DateTime(nullable: false),
                Name = c.String(),
            };

        #endregion
    }
}
