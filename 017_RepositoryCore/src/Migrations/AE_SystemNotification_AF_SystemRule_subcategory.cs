/*
 * Entity Framework 6 migration that adds system notifications, adds a subcategory to system rules
 * and rebuilds the keys of five tag join tables. Up creates a data migrator and registers one data
 * rewrite for SystemRules. It runs the migrator's pre step, applies the schema changes, then
 * passes the migrator's post step a callback into Sql, so its statements are queued after the
 * schema operations. Down undoes the schema changes in reverse dependency order and makes no
 * data-migrator calls.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    using global::Repository.Core.Migrations.Data;

    public sealed partial class AE_SystemNotification_AF_SystemRule_subcategory : DbMigration
    {
        /// <summary>
        /// The Designer's Target property reads "Target" through this manager, which is bound to
        /// this class's type and so to the resource set embedded under its name.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AE_SystemNotification_AF_SystemRule_subcategory));

        public override void Up()
        {
            // Typed to this migration, so the migrator is tied to this migration class.
            var dataMigrator = DbDataMigratorFactory.Create<AE_SystemNotification_AF_SystemRule_subcategory>();

            // Registers a rewrite for SystemRules rows whose Category equals Generic, from
            // Category into Subcategory. The lambda ignores its input, so each matching row maps
            // to AppDistribution whatever its Category held.
            dataMigrator.Migrate(
                "SystemRules",
                new MigrationCondition<string>(
                    "Category",
                    ConditionOperator.Equals,
                    "Generic"
                ),
                new DataMigration<string>(
                    "Category",
                    "Subcategory",
                    (string r) => "AppDistribution"
            ));


            // Runs before any schema change, while Subcategory does not yet exist and Category
            // still holds its original values.
            dataMigrator.RunPreMigration();
            // The keys must be dropped before the renames and re-added afterwards, because the new
            // keys list Tag_ID first.
            DropPrimaryKey("dbo.EngineServiceTags");
            DropPrimaryKey("dbo.ExternalProgramTaskTags");
            DropPrimaryKey("dbo.ReloadTaskTags");
            DropPrimaryKey("dbo.SchedulerServiceTags");
            DropPrimaryKey("dbo.ServerNodeConfigurationTags");
            // The new names carry no schema prefix, yet the later AddPrimaryKey calls address them
            // under dbo.
            RenameTable(name: "dbo.EngineServiceTags", newName: "TagEngineServices");
            RenameTable(name: "dbo.ExternalProgramTaskTags", newName: "TagExternalProgramTasks");
            RenameTable(name: "dbo.ReloadTaskTags", newName: "TagReloadTasks");
            RenameTable(name: "dbo.SchedulerServiceTags", newName: "TagSchedulerServices");
            RenameTable(name: "dbo.ServerNodeConfigurationTags", newName: "TagServerNodeConfigurations");
            // MessageTextSource is capped at 255 characters while the other texts are unbounded.
            // Only LinkUrl, LinkText and MessageHtml may be null, and all three dates use
            // precision 6.
            CreateTable(
                "dbo.SystemNotifications",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        Title = c.String(nullable: false),
                        MessageTextSource = c.String(nullable: false, maxLength: 255),
                        TitleTextSource = c.String(nullable: false),
                        LinkUrl = c.String(),
                        LinkText = c.String(),
                        MessageHtml = c.String(),
                        ExpireDate = c.DateTime(nullable: false, precision: 6),
                    })
                .PrimaryKey(t => t.ID);
            
            // Many-to-many link between reload tasks and notifications. The composite key allows
            // each pair once, and cascading deletes remove link rows when either side is deleted.
            CreateTable(
                "dbo.ReloadTaskSystemNotifications",
                c => new
                    {
                        ReloadTask_ID = c.Guid(nullable: false),
                        SystemNotification_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ReloadTask_ID, t.SystemNotification_ID })
                .ForeignKey("dbo.ReloadTasks", t => t.ReloadTask_ID, cascadeDelete: true)
                .ForeignKey("dbo.SystemNotifications", t => t.SystemNotification_ID, cascadeDelete: true)
                .Index(t => t.ReloadTask_ID)
                .Index(t => t.SystemNotification_ID);
            
            // Same link shape for users, so deleting a user or a notification removes its rows
            // here.
            CreateTable(
                "dbo.SystemNotificationUsers",
                c => new
                    {
                        SystemNotification_ID = c.Guid(nullable: false),
                        User_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.SystemNotification_ID, t.User_ID })
                .ForeignKey("dbo.SystemNotifications", t => t.SystemNotification_ID, cascadeDelete: true)
                .ForeignKey("dbo.Users", t => t.User_ID, cascadeDelete: true)
                .Index(t => t.SystemNotification_ID)
                .Index(t => t.User_ID);
            
            // Nullable so existing CustomPropertyValues rows need no value. Its foreign key is
            // added without cascade.
            AddColumn("dbo.CustomPropertyValues", "SystemNotification_ID", c => c.Guid());
            AddColumn("dbo.SystemRules", "Subcategory", c => c.String());
            // Key order is reversed from the old tables: Down re-adds, for example,
            // (EngineService_ID, Tag_ID), whereas here it is (Tag_ID, EngineService_ID).
            AddPrimaryKey("dbo.TagEngineServices", new[] { "Tag_ID", "EngineService_ID" });
            AddPrimaryKey("dbo.TagExternalProgramTasks", new[] { "Tag_ID", "ExternalProgramTask_ID" });
            AddPrimaryKey("dbo.TagReloadTasks", new[] { "Tag_ID", "ReloadTask_ID" });
            AddPrimaryKey("dbo.TagSchedulerServices", new[] { "Tag_ID", "SchedulerService_ID" });
            AddPrimaryKey("dbo.TagServerNodeConfigurations", new[] { "Tag_ID", "ServerNodeConfiguration_ID" });
            // The index is created before the foreign key that uses the column.
            CreateIndex("dbo.CustomPropertyValues", "SystemNotification_ID");
            AddForeignKey("dbo.CustomPropertyValues", "SystemNotification_ID", "dbo.SystemNotifications", "ID");

            // Each SQL string the migrator yields goes through Sql, so it runs after AddColumn has
            // created Subcategory.
            dataMigrator.RunPostMigration((string sql) => Sql(sql));
        }

        /// <summary>
        /// Foreign keys go first, then indexes and keys, then columns and tables. This removes the
        /// dependents before what they reference. Dropping Subcategory discards whatever values it
        /// held.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.SystemNotificationUsers", "User_ID", "dbo.Users");
            DropForeignKey("dbo.SystemNotificationUsers", "SystemNotification_ID", "dbo.SystemNotifications");
            DropForeignKey("dbo.ReloadTaskSystemNotifications", "SystemNotification_ID", "dbo.SystemNotifications");
            DropForeignKey("dbo.ReloadTaskSystemNotifications", "ReloadTask_ID", "dbo.ReloadTasks");
            DropForeignKey("dbo.CustomPropertyValues", "SystemNotification_ID", "dbo.SystemNotifications");
            DropIndex("dbo.SystemNotificationUsers", new[] { "User_ID" });
            DropIndex("dbo.SystemNotificationUsers", new[] { "SystemNotification_ID" });
            DropIndex("dbo.ReloadTaskSystemNotifications", new[] { "SystemNotification_ID" });
            DropIndex("dbo.ReloadTaskSystemNotifications", new[] { "ReloadTask_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "SystemNotification_ID" });
            // Keys are dropped while the tables still carry their new names and are re-added once
            // the original names are restored.
            DropPrimaryKey("dbo.TagServerNodeConfigurations");
            DropPrimaryKey("dbo.TagSchedulerServices");
            DropPrimaryKey("dbo.TagReloadTasks");
            DropPrimaryKey("dbo.TagExternalProgramTasks");
            DropPrimaryKey("dbo.TagEngineServices");
            DropColumn("dbo.SystemRules", "Subcategory");
            DropColumn("dbo.CustomPropertyValues", "SystemNotification_ID");
            DropTable("dbo.SystemNotificationUsers");
            DropTable("dbo.ReloadTaskSystemNotifications");
            DropTable("dbo.SystemNotifications");
            RenameTable(name: "dbo.TagServerNodeConfigurations", newName: "ServerNodeConfigurationTags");
            RenameTable(name: "dbo.TagSchedulerServices", newName: "SchedulerServiceTags");
            RenameTable(name: "dbo.TagReloadTasks", newName: "ReloadTaskTags");
            RenameTable(name: "dbo.TagExternalProgramTasks", newName: "ExternalProgramTaskTags");
            RenameTable(name: "dbo.TagEngineServices", newName: "EngineServiceTags");
            // Restores the entity-first key order, for example (ServerNodeConfiguration_ID,
            // Tag_ID).
            AddPrimaryKey("dbo.ServerNodeConfigurationTags", new[] { "ServerNodeConfiguration_ID", "Tag_ID" });
            AddPrimaryKey("dbo.SchedulerServiceTags", new[] { "SchedulerService_ID", "Tag_ID" });
            AddPrimaryKey("dbo.ReloadTaskTags", new[] { "ReloadTask_ID", "Tag_ID" });
            AddPrimaryKey("dbo.ExternalProgramTaskTags", new[] { "ExternalProgramTask_ID", "Tag_ID" });
            AddPrimaryKey("dbo.EngineServiceTags", new[] { "EngineService_ID", "Tag_ID" });
        }
    }
}
