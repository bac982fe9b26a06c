// Stand-in for Devart.Data.PostgreSql.Entity.Migrations.PgSqlEntityMigrationSqlGenerator: writes PostgreSQL DDL for
// Entity Framework migration operations. The model's default schema "dbo" maps to the search path; index names get
// their table's name, since PostgreSQL keeps index names per schema, not per table.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using Devart.Data.PostgreSql.Entity.Configuration;

namespace Devart.Data.PostgreSql.Entity.Migrations
{
    /// <summary>
    /// Turns each Entity Framework migration operation, in the order given, into PostgreSQL
    /// statements collected in _statements, which every call to Generate resets along with a fresh
    /// PgSqlProviderManifest; the providerManifestToken argument is not read here. Table names lose
    /// a leading "dbo." so they resolve through the search path. Constraint and index names lose
    /// "dbo." and are cut to 63 characters only when TruncateLongDefaultNames is set. Index names
    /// carry their table's name as "IX_&lt;table&gt;_", so renaming a table also renames its "PK_"
    /// index and, through a DO block over pg_indexes, every index with the old prefix. Operations
    /// outside the switch throw NotSupportedException.
    /// </summary>
    public class PgSqlEntityMigrationSqlGenerator : MigrationSqlGenerator
    {
        private const int MaxNameLength = 63;
        private List<MigrationStatement> _statements;
        private PgSqlProviderManifest _manifest;

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            _statements = new List<MigrationStatement>();
            _manifest = new PgSqlProviderManifest();
            foreach (var operation in migrationOperations)
            {
                Generate(operation);
            }
            return _statements;
        }

        private void Statement(string sql, bool suppressTransaction = false) =>
            _statements.Add(new MigrationStatement { Sql = sql, SuppressTransaction = suppressTransaction, BatchTerminator = ";" });

        private static string Q(string name) => PgSqlGenerator.Quote(name);

        private static string Table(string name)
        {
            int dot = name.IndexOf('.');
            return dot < 0 ? Q(name) : PgSqlGenerator.TableName(name.Substring(0, dot), name.Substring(dot + 1));
        }

        private static string BareTable(string name) => name.StartsWith("dbo.", StringComparison.Ordinal) ? name.Substring(4) : name;

        private static string Name(string name)
        {
            name = name.Replace("dbo.", string.Empty);
            return PgSqlEntityProviderConfig.Instance.CodeFirstOptions.TruncateLongDefaultNames && name.Length > MaxNameLength
                ? name.Substring(0, MaxNameLength)
                : name;
        }

        private static string IndexName(string table, string name) => Name("IX_" + BareTable(table) + "_" + name.Substring(name.StartsWith("IX_", StringComparison.Ordinal) ? 3 : 0));

        private void Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation create:
                {
                    var parts = create.Columns.Select(Column).ToList();
                    if (create.PrimaryKey != null)
                    {
                        parts.Add("CONSTRAINT " + Q(Name(create.PrimaryKey.Name)) + " PRIMARY KEY (" + string.Join(", ", create.PrimaryKey.Columns.Select(Q)) + ")");
                    }
                    Statement("CREATE TABLE " + Table(create.Name) + " (" + string.Join(", ", parts) + ")");
                    break;
                }
                case DropTableOperation drop:
                    Statement("DROP TABLE " + Table(drop.Name));
                    break;
                case RenameTableOperation rename:
                    Statement("ALTER TABLE " + Table(rename.Name) + " RENAME TO " + Q(BareTable(rename.NewName)));
                    // The primary key keeps its default name, which follows the table's name.
                    Statement("ALTER INDEX IF EXISTS " + Q(Name("PK_" + BareTable(rename.Name))) + " RENAME TO " + Q(Name("PK_" + BareTable(rename.NewName))));
                    // So do the index names, which carry the table's name here.
                    string oldPrefix = "IX_" + BareTable(rename.Name) + "_", newPrefix = "IX_" + BareTable(rename.NewName) + "_";
                    Statement("DO $$ DECLARE r record; BEGIN FOR r IN SELECT indexname FROM pg_indexes WHERE tablename = " +
                              PgSqlGenerator.Literal(BareTable(rename.NewName)) + " AND left(indexname, " + oldPrefix.Length + ") = " + PgSqlGenerator.Literal(oldPrefix) +
                              " LOOP EXECUTE format('ALTER INDEX %I RENAME TO %I', r.indexname, " + PgSqlGenerator.Literal(newPrefix) +
                              " || substr(r.indexname, " + (oldPrefix.Length + 1) + ")); END LOOP; END $$");
                    break;
                case AddColumnOperation add:
                    Statement("ALTER TABLE " + Table(add.Table) + " ADD " + Column(add.Column, true));
                    break;
                case DropColumnOperation drop:
                    Statement("ALTER TABLE " + Table(drop.Table) + " DROP COLUMN " + Q(drop.Name));
                    break;
                case RenameColumnOperation rename:
                    Statement("ALTER TABLE " + Table(rename.Table) + " RENAME COLUMN " + Q(rename.Name) + " TO " + Q(rename.NewName));
                    break;
                case AlterColumnOperation alter:
                {
                    string column = "ALTER TABLE " + Table(alter.Table) + " ALTER COLUMN " + Q(alter.Column.Name);
                    string type = StoreType(alter.Column);
                    Statement(column + " TYPE " + type + " USING " + Q(alter.Column.Name) + "::" + type);
                    Statement(column + (alter.Column.IsNullable == false ? " SET NOT NULL" : " DROP NOT NULL"));
                    string @default = Default(alter.Column, false);
                    Statement(column + (@default == null ? " DROP DEFAULT" : " SET DEFAULT " + @default));
                    break;
                }
                case AddPrimaryKeyOperation add:
                    Statement("ALTER TABLE " + Table(add.Table) + " ADD CONSTRAINT " + Q(Name(add.Name)) + " PRIMARY KEY (" + string.Join(", ", add.Columns.Select(Q)) + ")");
                    break;
                case DropPrimaryKeyOperation drop:
                    Statement("ALTER TABLE " + Table(drop.Table) + " DROP CONSTRAINT IF EXISTS " + Q(Name(drop.Name)));
                    break;
                case AddForeignKeyOperation add:
                    Statement("ALTER TABLE " + Table(add.DependentTable) + " ADD CONSTRAINT " + Q(Name(add.Name)) +
                              " FOREIGN KEY (" + string.Join(", ", add.DependentColumns.Select(Q)) + ") REFERENCES " + Table(add.PrincipalTable) +
                              " (" + string.Join(", ", add.PrincipalColumns.Select(Q)) + ")" + (add.CascadeDelete ? " ON DELETE CASCADE" : string.Empty));
                    break;
                case DropForeignKeyOperation drop:
                    Statement("ALTER TABLE " + Table(drop.DependentTable) + " DROP CONSTRAINT IF EXISTS " + Q(Name(drop.Name)));
                    break;
                case CreateIndexOperation create:
                    Statement("CREATE " + (create.IsUnique ? "UNIQUE " : string.Empty) + "INDEX " + Q(IndexName(create.Table, create.Name)) +
                              " ON " + Table(create.Table) + " (" + string.Join(", ", create.Columns.Select(Q)) + ")");
                    break;
                case DropIndexOperation drop:
                    Statement("DROP INDEX IF EXISTS " + Q(IndexName(drop.Table, drop.Name)));
                    break;
                case SqlOperation sql:
                    Statement(sql.Sql, sql.SuppressTransaction);
                    break;
                case HistoryOperation history:
                    foreach (var tree in history.CommandTrees)
                    {
                        Statement(new PgSqlGenerator(_manifest, null).Generate(tree));
                    }
                    break;
                default:
                    throw new NotSupportedException("Migration operation " + operation.GetType().Name + " is not supported by the PostgreSQL generator.");
            }
        }

        private string Column(ColumnModel column) => Column(column, false);

        private string Column(ColumnModel column, bool adding)
        {
            string type = column.IsIdentity && column.Type == PrimitiveTypeKind.Int32 ? "serial"
                : column.IsIdentity && column.Type == PrimitiveTypeKind.Int64 ? "bigserial" : StoreType(column);
            string @default = column.IsIdentity ? null : Default(column, adding);
            return Q(column.Name) + " " + type + (column.IsNullable == false ? " NOT NULL" : string.Empty) +
                   (@default == null ? string.Empty : " DEFAULT " + @default);
        }

        private string StoreType(ColumnModel column)
        {
            if (!string.IsNullOrEmpty(column.StoreType))
            {
                return column.StoreType;
            }
            var store = _manifest.GetStoreType(column.TypeUsage);
            string name = store.EdmType.Name;
            if (name == "varchar" && store.Facets.TryGetValue("MaxLength", false, out Facet maxLength) && maxLength.Value is int length)
            {
                return "varchar(" + length + ")";
            }
            if (name == "numeric" && column.Precision.HasValue)
            {
                return "numeric(" + column.Precision + "," + (column.Scale ?? 0) + ")";
            }
            return name;
        }

        /// <summary>
        /// The column's default; a NOT NULL column added to a table that may hold rows gets its type's empty value.
        /// </summary>
        private static string Default(ColumnModel column, bool adding)
        {
            if (!string.IsNullOrEmpty(column.DefaultValueSql))
            {
                return column.DefaultValueSql;
            }
            if (column.DefaultValue != null)
            {
                return PgSqlGenerator.Literal(column.DefaultValue);
            }
            if (!adding || column.IsNullable != false)
            {
                return null;
            }
            switch (column.Type)
            {
                case PrimitiveTypeKind.String: return "''";
                case PrimitiveTypeKind.Boolean: return "FALSE";
                case PrimitiveTypeKind.Guid: return PgSqlGenerator.Literal(Guid.Empty);
                case PrimitiveTypeKind.DateTime: return PgSqlGenerator.Literal(new DateTime(1900, 1, 1));
                case PrimitiveTypeKind.Binary: return "'\\x'::bytea";
                default: return "0";
            }
        }
    }
}
