/*
 * Builds the column definitions for several tables of an Entity Framework 6 code-first migration.
 * Each static helper takes the migration's ColumnBuilder and packs the ColumnModel values it
 * creates, by position, into a generic container. The helpers share no state and can be called in
 * any order. Because the containers are positional, the order of builder calls inside a helper
 * decides which slot each column fills, so reordering lines changes the schema they describe.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Builders;

namespace Repository.Core.Migrations
{
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Returns seventeen columns. Sixteen are built into locals, and the seventeenth is an
        /// argument-free string created inside the return statement. Every Guid, Long, Int, Boolean
        /// and DateTime here passes nullable: false, so those columns reject NULL.
        /// </summary>
        private static cl<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15A(ColumnBuilder c)
        {
            var column1 = c.Guid(nullable: false);
            var column2 = c.String();
            var column3 = c.String();
            // These strings carry three different length caps: 255 here, then 2048 and 1024 on the
            // next two lines. Column2 and column3 set no maxLength at all.
            var column4 = c.String(maxLength: 255);
            var column5 = c.String(maxLength: 2048);
            var column6 = c.String(maxLength: 1024);
            // This is the only Long column in any of these helpers, and it is not nullable.
            var column7 = c.Long(nullable: false);
            var column8 = c.String(maxLength: 255);
            var column9 = c.Boolean(nullable: false);
            var column10 = c.Int(nullable: false);
            var column11 = c.Guid(nullable: false);
            var column12 = c.Int(nullable: false);
            var column13 = c.Boolean(nullable: false);
            var column14 = c.DateTime(nullable: false);
            var column15 = c.DateTime(nullable: false);
            var column16 = c.DateTime(nullable: false);
            // The trailing c.String() fills the seventeenth type slot; without it, the constructor
            // would get only sixteen of its seventeen arguments.
            return new cl<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(column1, column2, column3, column4, column5, column6, column7, column8, column9, column10, column11, column12, column13, column14, column15, column16, c.String());
        }

        /// <summary>
        /// Returns ten columns: a non-nullable Guid, a string capped at 100 characters, three
        /// uncapped strings, a Boolean and three DateTimes. A tenth, argument-free string is
        /// created in the return.
        /// </summary>
        private static cm<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15B(ColumnBuilder c)
        {
            var column1 = c.Guid(nullable: false);
            var column2 = c.String(maxLength: 100);
            var column3 = c.String();
            var column4 = c.String();
            var column5 = c.String();
            var column6 = c.Boolean(nullable: false);
            var column7 = c.DateTime(nullable: false);
            var column8 = c.DateTime(nullable: false);
            var column9 = c.DateTime(nullable: false);
            return new cm<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(column1, column2, column3, column4, column5, column6, column7, column8, column9, c.String());
        }

        /// <summary>
        /// Argument order is slot order, so the eight columns read left to right. They are a
        /// non-nullable Guid, DateTime and Boolean, then three DateTimes, then a plain string and a
        /// Guid built without nullable: false.
        /// </summary>
        private static cn<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15C(ColumnBuilder c) => new cn<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.DateTime(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(), c.Guid());

        /// <summary>
        /// Returns eleven columns in slot order. Only the first of its three Guids is marked
        /// nullable: false; the last two are built without that argument.
        /// </summary>
        private static co<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15D(ColumnBuilder c) => new co<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(), c.Guid(), c.Guid());

        /// <summary>
        /// Returns eight columns, all created as locals. Both strings sit at the ends of the string
        /// list: one capped at 255 characters, the last with no cap.
        /// </summary>
        private static cq<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15E(ColumnBuilder c)
        {
            var column1 = c.Guid(nullable: false);
            var column2 = c.String(maxLength: 255);
            var column3 = c.Int(nullable: false);
            var column4 = c.Boolean(nullable: false);
            var column5 = c.DateTime(nullable: false);
            var column6 = c.DateTime(nullable: false);
            var column7 = c.DateTime(nullable: false);
            var column8 = c.String();
            return new cq<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(column1, column2, column3, column4, column5, column6, column7, column8);
        }

        /// <summary>
        /// Returns nine columns in argument order. A non-nullable Guid comes first, then an
        /// uncapped string and four non-nullable DateTime or Boolean columns. It ends with a string
        /// and a Guid, both built without nullable: false.
        /// </summary>
        private static cr<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> TableColumns15F(ColumnBuilder c) => new cr<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(c.Guid(nullable: false), c.String(), c.DateTime(nullable: false), c.Boolean(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.DateTime(nullable: false), c.String(), c.Guid());
    }
}
