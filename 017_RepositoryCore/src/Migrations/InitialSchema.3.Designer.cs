namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Utilities;
    
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        private sealed partial class zq
        {
            internal be<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnn(ColumnBuilder c) {
                return new be<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                        c.Guid(nullable:false), 
                        c.Int(nullable:false), 
                        c.Boolean(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Boolean(nullable:false), 
                        c.Int(nullable:false), 
                        c.String(maxLength:256), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Boolean(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.String(), 
                        c.String(), 
                        c.Boolean(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.String());
            }
            
            internal bf<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hno(ColumnBuilder c) {
                return new bf<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                        c.Guid(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Int(nullable:false), 
                        c.Boolean(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.String());
            }
            
            internal bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnp(ColumnBuilder c) {
                var doc = c.Guid(nullable:false);
                var user = c.String(maxLength:500);
                var il = c.Boolean(nullable:false);
                var te = c.DateTime(nullable:false);
                var use = c.DateTime(nullable:false);
                var ts = c.DateTime(nullable:false);
                var su = c.String();
                return new bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(doc, user, il, te, use, ts, su);
            }
            
            internal dg<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnq(ColumnBuilder c) {
                return new dg<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                        c.Guid(nullable:false), 
                        c.Guid(nullable:false), 
                        c.Int(nullable:false), 
                        c.Boolean(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.DateTime(nullable:false), 
                        c.String());
            }
            
            internal bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hnr(ColumnBuilder c) {
                var doc = c.Guid(nullable:false);
                var user = c.String(maxLength:500);
                var il = c.Boolean(nullable:false);
                var te = c.DateTime(nullable:false);
                var use = c.DateTime(nullable:false);
                var ts = c.DateTime(nullable:false);
                var su = c.String();
                return new bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(doc, user, il, te, use, ts, su);
            }
            
            internal bh<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> hns(ColumnBuilder c) {
                var doc = c.Guid(nullable:false);
                var user = c.String(maxLength:256);
                var a = c.Boolean(nullable:false);
                var d = c.Boolean(nullable:false);
                var te = c.DateTime(nullable:false);
                var use = c.DateTime(nullable:false);
                var ts = c.DateTime(nullable:false);
                var su = c.String();
                return new bh<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(doc, user, a, d, te, use, ts, su);
            }
        }
    }
}
