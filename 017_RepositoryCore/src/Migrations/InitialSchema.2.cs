using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.License_Access_Groups",
                c => new
                    {
                        GroupId = c.Guid(nullable: false),
                        Name = c.String(),
                        FriendlyName = c.String(),
                        SortOrder = c.String(),
                        CreatedDate = c.DateTime(nullable: false),
                        IsCurrentUser = c.Boolean(nullable: false),
                        IsAnonymous = c.Boolean(nullable: false),
                        OwnerId = c.Guid(nullable: false),
                        Title = c.String(maxLength: 256),
                        CreatedUser = c.String(),
                        ModifiedUser = c.String(),
                        Revision = c.Long(nullable: false),
                        IsReservedUser = c.Boolean(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        LastUsedDate = c.DateTime(nullable: false),
                        DeactivatedDate = c.DateTime(nullable: false),
                        Status = c.String(),
                        LicenseTotal = c.Guid(),
                        LicenseProfessional = c.Guid(),
                        LicenseAnalyzer = c.Guid(),
                    })
                .PrimaryKey(t => t.GroupId);
            
            CreateTable(
                "dbo.License_Access_Roles",
                c => new
                    {
                        RoleId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        FriendlyName = c.String(nullable: false, maxLength: 255),
                        Description = c.String(maxLength: 511),
                        SortOrder = c.String(),
                        IsManuallyCreated = c.Boolean(nullable: false),
                        IsReserved = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeactivatedDate = c.DateTime(nullable: false),
                        Status = c.String(),
                    })
                .PrimaryKey(t => t.RoleId);
            
            CreateTable(
                "dbo.License_Access_TypeRoles",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RealmName = c.String(maxLength: 255),
                        RoleName = c.String(maxLength: 255),
                        Description = c.String(maxLength: 511),
                        IsTenantRole = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeactivatedDate = c.DateTime(nullable: false),
                        Status = c.String(),
                        CustomProperties = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.License_Access_LicenseRule",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        ResourceFilter = c.String(),
                        IsDisabled = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeactivatedDate = c.DateTime(nullable: false),
                        Status = c.String(),
                        CustomProperties = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
    }
}
