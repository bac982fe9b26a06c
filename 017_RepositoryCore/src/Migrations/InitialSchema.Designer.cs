namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Infrastructure.Annotations;
    
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        private sealed partial class zq
        {
            internal cs<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hmw(ColumnBuilder c) =>
                new cs<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.DateTime(nullable: false),
                    c.Boolean(nullable: false),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());

            internal ct<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hmx(ColumnBuilder c) =>
                new ct<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.String(),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());

            internal cu<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hmy(ColumnBuilder c) =>
                new cu<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.DateTime(nullable: false),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());

            internal cv<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hmz(ColumnBuilder c) =>
                new cv<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.DateTime(nullable: false),
                    c.Boolean(nullable: false),
                    c.String(),
                    c.Int(nullable: false),
                    c.String(),
                    c.Int(nullable: false),
                    c.Long(nullable: false),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());

            internal cw<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hna(ColumnBuilder c) =>
                new cw<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.String(),
                    c.String(),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());

            internal cx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnb(ColumnBuilder c) =>
                new cx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.Guid(nullable: false),
                    c.String(),
                    c.Int(nullable: false),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String());

            internal cy<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnc(ColumnBuilder c) =>
                new cy<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Guid(nullable: false),
                    c.String(),
                    c.String(),
                    c.Boolean(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.String(),
                    c.Guid());
        }
    }
}
