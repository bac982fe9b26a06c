/*
 * Declares the built-in access rules for the "Security" category and hands them to the inherited
 * seeder through three overrides: RuleCategory, DefaultRules and ExcludedRules. Each rule pairs a
 * condition on user and resource with a comma-separated resource filter, an Actions bitmask, a
 * RuleContext and a fixed SeedId and Version. The License rule is the only rule reached through
 * ExcludedRules; every other rule comes from GetDefaultSecurityRules. Both methods are iterators,
 * so rules are built lazily on each enumeration. The class keeps no instance state; the license
 * SeedId is its one shared static value.
 */
using System.Collections.Generic;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// The seeder holds no data of its own. What is seeded, and how, is decided by the inherited
    /// SystemRuleSeeder from the three overridden properties below.
    /// </summary>
    public class SecurityRuleSeeder : SystemRuleSeeder
    {
        /// <summary>
        /// Does no work of its own. The support object is only forwarded to the base constructor,
        /// so any behaviour it brings lives in the base seeder.
        /// </summary>
        public SecurityRuleSeeder(IRuleSeederSupport ruleSeederSupport) : base(ruleSeederSupport)
        {
        }

        /// <summary>
        /// This category name matches the Category value set on every rule below, including the
        /// License rule. If one changes without the other, the rules no longer carry the category
        /// this seeder reports.
        /// </summary>
        protected override string RuleCategory => "Security";

        /// <summary>
        /// The property is expression-bodied, so each read calls the iterator again and gets a
        /// fresh lazy sequence. Each enumeration therefore builds new SystemRule instances rather
        /// than reusing earlier ones.
        /// </summary>
        protected override IEnumerable<SystemRule> DefaultRules => GetDefaultSecurityRules();

        /// <summary>
        /// Routes the License rule here rather than through DefaultRules. Like DefaultRules, it
        /// returns a new lazy sequence on each read.
        /// </summary>
        protected override IEnumerable<SystemRule> ExcludedRules => GetLicenseRule();

        /// <summary>
        /// The SeedId is kept public and static so other code can refer to the License rule's
        /// SeedId without enumerating the rules. It is parsed once at type initialisation. Every
        /// other rule's SeedId is written inline in its initializer.
        /// </summary>
        public static readonly System.Guid LICENSE_SEED_ID = new System.Guid("082745A2-1970-44E3-B595-807063F1D9F8");

        /// <summary>
        /// This is a fixed display label for the seeder. It is separate from RuleCategory and does
        /// not affect the rules themselves.
        /// </summary>
        public override string Name
        {
            get { return "security rules"; }
        }

        /// <summary>
        /// Returns a constant. How this value orders the seeder against others is decided by the
        /// caller, not by this class.
        /// </summary>
        public override int Priority()
        {
            return 10;
        }

        /// <summary>
        /// The license rule is returned through ExcludedRules, not DefaultRules. 3 = create + read
        /// for any non-anonymous user, in the Garvora context.
        /// </summary>
        internal static IEnumerable<SystemRule> GetLicenseRule()
        {
            // The ResourceFilter is a comma-separated list of names and prefix wildcards, and the
            // rule applies to resources matching any entry. Version 2 and the fixed SeedId
            // identify this particular definition of the rule.
            yield return new SystemRule()
            {
                Name = "License",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "License_*,TermsAcceptance_*,GARVORASection_License,GARVORASection_Licenses",
                Actions = 3,
                Comment = "When doing the installation the admin has to have rights to start the GARVORA and enter the license information",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = LICENSE_SEED_ID,
                Version = 2
            };
        }

        /// <summary>
        /// This is the iterator behind DefaultRules, and each yield builds one rule when the
        /// consumer advances. Across these rules, the Actions bits used can be read from the rules'
        /// own comments. 1 is create, 2 is read, 4 is update and 8 is delete, so 15 (1+2+4+8) is
        /// all four. 32 is publish, 256 is export, 512 is offline access, 2048 is duplicate and
        /// 4096 is approve.
        /// </summary>
        public static IEnumerable<SystemRule> GetDefaultSecurityRules()
        {
            // 4294967295 is 2^32 − 1, every one of the low 32 bits set. It exceeds int.MaxValue,
            // which is why the literal carries the L suffix. The condition needs both the
            // "INTERNAL" directory and a user id starting "sa_", so either check alone grants
            // nothing.
            yield return new SystemRule()
            {
                Name = "ServiceAccount",
                Rule = "user.UserDirectory = \"INTERNAL\" and user.UserId like \"sa_*\"",
                ResourceFilter = "*",
                Actions = 4294967295L,
                Comment = "The service accounts should be able to do all actions",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("06F4A960-D71D-4BD0-B8DF-4C1ED2AD2E18"),
                Version = 3
            };

            // Grants read (2) on any resource type, but only to the resource's owner. Nothing in
            // the condition looks at stream or publish state.
            yield return new SystemRule()
            {
                Name = "OwnerRead",
                Rule = "resource.IsOwned() and resource.owner = user",
                ResourceFilter = "*",
                Actions = 2,
                Comment = "The owner of a resource should be able to see the resource if it is published to a stream",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("E6EB52F4-1AE2-4BD0-B90A-0438BDAFC8F8"),
                Version = 3
            };

            // 2080 = 2048 + 32, so the owner gets duplicate and publish together. The filter
            // limits this to apps and streams, and the owner check is the same as in OwnerRead.
            yield return new SystemRule()
            {
                Name = "OwnerPublishDuplicate",
                Rule = "resource.IsOwned() and resource.owner = user",
                ResourceFilter = "App_*,Stream_*",
                Actions = 2080,
                Comment = "The owner of an app or a stream should be able to publish, and the owner of an app should be able to duplicate",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("D3C37FC1-7B2E-42DC-A0B1-AA0BEF6185E2"),
                Version = 5
            };

            // Grants update (4) on apps to their owner. Unlike the Owner rule below, nothing here
            // checks whether the app is on a stream. Update on an owned app therefore comes from
            // this rule regardless of publish state.
            yield return new SystemRule()
            {
                Name = "OwnerUpdateApp",
                Rule = "resource.IsOwned() and resource.owner = user",
                ResourceFilter = "App_*",
                Actions = 4,
                Comment = "The owner of an app should be able to do update action",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("9276099E-7A67-478A-820F-EFB7130C3BEB"),
                Version = 1
            };

            // Grants publish (32) on app objects, and all four conditions must hold. The user must
            // own the object, it must not be approved, and the user must hold publish on the
            // stream of the object's app. An unpublished app's empty stream is tested by
            // HasPrivilege here, not by Empty().
            yield return new SystemRule()
            {
                Name = "OwnerPublishAppObject",
                Rule = "resource.IsOwned() and resource.owner = user and resource.approved = \"false\" and resource.app.stream.HasPrivilege(\"publish\")",
                ResourceFilter = "App.Object_*",
                Actions = 32,
                Comment = "The owner of an app object should be able to publish an object unless it is approved",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("EF3FDB6F-50A4-4D45-A055-11DAF0FEA287"),
                Version = 4
            };

            // Grants approve (4096) on app objects to the owner of the object's app. The object's
            // own owner is not checked, so an app owner can approve objects created by others.
            yield return new SystemRule()
            {
                Name = "OwnerAppApproveAppObject",
                Rule = "resource.App.owner = user",
                ResourceFilter = "App.Object_*",
                Actions = 4096,
                Comment = "The owner of an app should be able to approve app objects belonging to the app",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("FC34A83C-6ABA-4487-94F7-3C104D29572C"),
                Version = 1
            };

            // 12 = 4 + 8, so this grants update and delete. For example, the owner of an app with
            // a non-empty stream fails the negated clause and gets neither. So does the owner of
            // an App.Object with published = "true". The owner of an app with an empty stream
            // passes and gets both.
            yield return new SystemRule()
            {
                Name = "Owner",
                Rule = "resource.IsOwned() and (resource.owner = user and !((resource.resourcetype = \"App\" and !resource.stream.Empty()) or (resource.resourcetype = \"App.Object\" and resource.published = \"true\")))",
                ResourceFilter = "*",
                Actions = 12,
                Comment = "The owner of a resource should be able to do Update and Delete actions if the resource is not published to a stream",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("C6ECF544-BCC6-409F-A1F7-2193A8F9C994"),
                Version = 4
            };

            // 10 = 8 + 2, so this grants delete and read. It applies only when the user is
            // anonymous and the content's anonymousOwnerUserId equals that user's id.
            yield return new SystemRule()
            {
                Name = "OwnerAnonymousTempContent",
                Rule = "user.IsAnonymous() and resource.anonymousOwnerUserId = user.userId",
                ResourceFilter = "TempContent_*",
                Actions = 10,
                Comment = "An anonymous owner of temporary content should be able to access and delete it",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("5D811D42-7117-4E54-B880-15B49DE45DA1"),
                Version = 1
            };

            // Grants create (1) on apps to any non-anonymous user. The context limits the rule to
            // GarvovexSenseOnly, so it does not apply in the GARVORA context.
            yield return new SystemRule()
            {
                Name = "CreateApp",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "App_*",
                Actions = 1,
                Comment = "Everyone is allowed to create apps except anonymous users",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("80C35C31-6764-4DAC-BE40-3E505206E974"),
                Version = 2
            };

            // Export (256) requires the user to already hold read on the same app through some
            // other rule, and the user must not be anonymous.
            yield return new SystemRule()
            {
                Name = "ExportAppData",
                Rule = "resource.HasPrivilege(\"read\") and !user.IsAnonymous()",
                ResourceFilter = "App_*",
                Actions = 256,
                Comment = "Everyone is allowed to export the app data they are allowed to see except anonymous users",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("0A2547F3-777E-44D7-9A83-7B93350EE887"),
                Version = 2
            };

            // This has the same condition as ExportAppData but grants offline access (512), so the
            // two permissions can be granted or removed separately.
            yield return new SystemRule()
            {
                Name = "Offline access",
                Rule = "resource.HasPrivilege(\"read\") and !user.IsAnonymous()",
                ResourceFilter = "App_*",
                Actions = 512,
                Comment = "Everyone is allowed offline access to the app they are allowed to see except anonymous users",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("E1CC3E69-0BF9-4935-AEA4-1A0F214CE271"),
                Version = 1
            };

            // Applies only while the object's app has an empty stream. Any non-anonymous user with
            // read on that app may then create objects of any type.
            yield return new SystemRule()
            {
                Name = "CreateAppObjectsUnPublishedApp",
                Rule = "resource.App.stream.Empty() and resource.App.HasPrivilege(\"read\") and !user.IsAnonymous()",
                ResourceFilter = "App.Object_*",
                Actions = 1,
                Comment = "If you have read rights on an unpublished app you should be able to create app objects belonging to that app",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("833824AF-6978-4FAF-A5D6-A3875E267C7D"),
                Version = 3
            };

            // This is the complement of the previous rule on stream.Empty(). Once the app has a
            // stream, create is limited to the seven listed objectType values. Any other object
            // type in a published app needs a different rule to be created.
            yield return new SystemRule()
            {
                Name = "CreateAppObjectsPublishedApp",
                Rule = "!resource.App.stream.Empty() and resource.App.HasPrivilege(\"read\") and (resource.objectType = \"userstate\" or resource.objectType = \"sheet\" or resource.objectType = \"story\" or resource.objectType = \"bookmark\" or resource.objectType = \"snapshot\" or resource.objectType = \"embeddedsnapshot\" or resource.objectType = \"hiddenbookmark\") and !user.IsAnonymous()",
                ResourceFilter = "App.Object_*",
                Actions = 1,
                Comment = "If you have read rights on an published app you should be able to create sheets, stories, bookmarks and snapshots belonging to that app",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("35694D46-31BC-41CD-9A08-104A67CAA49C"),
                Version = 4
            };

            // Read on a data segment is derived from read on its app, with anonymous users
            // excluded.
            yield return new SystemRule()
            {
                Name = "ReadAppDataSegments",
                Rule = "resource.App.HasPrivilege(\"read\") and !user.IsAnonymous()",
                ResourceFilter = "App.DataSegment_*",
                Actions = 2,
                Comment = "If you have read rights on the app you should be able to read app data segments belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("41C007BD-8276-481C-AB95-9D6122D476A9"),
                Version = 1
            };

            // 15 grants create, read, update and delete on data segments. It is derived from
            // update on the owning app, so read on the app alone only reaches the previous rule.
            yield return new SystemRule()
            {
                Name = "UpdateAppDataSegments",
                Rule = "resource.App.HasPrivilege(\"update\") and !user.IsAnonymous()",
                ResourceFilter = "App.DataSegment_*",
                Actions = 15,
                Comment = "If you have update rights on the app you should be able to create/update/read/delete app data segments belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("6A43EB0F-5C92-4B1E-90BC-F10FC67385F8"),
                Version = 2
            };

            // Unlike the data-segment rules, neither this condition nor its update counterpart
            // excludes anonymous users. Read on the app is the only requirement.
            yield return new SystemRule()
            {
                Name = "ReadAppInternals",
                Rule = "resource.App.HasPrivilege(\"read\")",
                ResourceFilter = "App.Internal_*",
                Actions = 2,
                Comment = "If you have read rights on the app you should be able to read app internals belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("3DFED86F-9B4B-417B-BC30-47208AE84F79"),
                Version = 1
            };

            // 15 grants full create, read, update and delete on app internals. It is derived from
            // update on the app.
            yield return new SystemRule()
            {
                Name = "UpdateAppInternals",
                Rule = "resource.App.HasPrivilege(\"update\")",
                ResourceFilter = "App.Internal_*",
                Actions = 15,
                Comment = "If you have update rights on the app you should be able to create/update/read/delete app internals belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("1026C370-F4F0-48B9-8BA6-2AF3EAB4BA7E"),
                Version = 1
            };

            // Read on app content follows read on the app, again with no anonymous check.
            yield return new SystemRule()
            {
                Name = "ReadAppContents",
                Rule = "resource.App.HasPrivilege(\"read\")",
                ResourceFilter = "App.Content_*",
                Actions = 2,
                Comment = "If you have read rights on the app you should be able to read app content belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("ED688C51-7F35-4DA7-A1E3-EFC4060B86C9"),
                Version = 1
            };

            // App content gets only update (4) from app update. This differs from internals and
            // data segments, which get 15, so create and delete on app content are not granted
            // here.
            yield return new SystemRule()
            {
                Name = "UpdateAppContents",
                Rule = "resource.App.HasPrivilege(\"update\")",
                ResourceFilter = "App.Content_*",
                Actions = 4,
                Comment = "If you have update rights on the app you should be able to update app content belonging to that app",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("C660B7D7-9A99-4EDA-ABE8-C1FC7F769545"),
                Version = 1
            };

            // Create (1) on any data connection whose type is not "folder". Folder connections are
            // left to the next rule.
            yield return new SystemRule()
            {
                Name = "DataConnection",
                Rule = "resource.type != \"folder\"",
                ResourceFilter = "DataConnection_*",
                Actions = 1,
                Comment = "It should be possible to create data connections except of type folder",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("DE08EB86-F06E-40EE-9B28-7B0DA1053189"),
                Version = 2
            };

            // The same filter as the previous rule, restricted to type "folder". It grants 15 to
            // users holding any of the three listed admin roles.
            yield return new SystemRule()
            {
                Name = "FolderDataConnection",
                Rule = "resource.type = \"folder\" and (user.roles = \"RootAdmin\" or user.roles = \"ContentAdmin\" or user.roles = \"SecurityAdmin\")",
                ResourceFilter = "DataConnection_*",
                Actions = 15,
                Comment = "It should be possible for admins to create folder data connections",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("373AB16B-CD2E-402D-9B1C-1123374E5626"),
                Version = 1
            };

            // The condition "true" matches every user, anonymous ones included, so any extension
            // is readable by anyone.
            yield return new SystemRule()
            {
                Name = "Extension",
                Rule = "true",
                ResourceFilter = "Extension_*",
                Actions = 2,
                Comment = "Everyone can view extensions",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("EEF00D5E-F3A4-4F0C-8DAA-679DC734BB5E"),
                Version = 2
            };

            // Static content references are covered by several rules that share this filter and
            // differ only in condition. Rights combine across whichever of them match. This one
            // grants read when the content's security type is "Open".
            yield return new SystemRule()
            {
                Name = "Installed static content",
                Rule = "resource.StaticContentSecurityType = \"Open\"",
                ResourceFilter = "StaticContentReference_*",
                Actions = 2,
                Comment = "Allows everyone to read installed static content",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("CC9974AE-0C59-4BA0-8BFF-6FD09D9725F1"),
                Version = 1
            };

            // Read on a static file follows read on its linked extension, and update on the
            // extension gives 15 in the next rule. The same read/manage pairing repeats for
            // content libraries, app contents and shared contents below.
            yield return new SystemRule()
            {
                Name = "Extension static content",
                Rule = "resource.Extensions.HasPrivilege(\"Read\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 2,
                Comment = "Allows everyone that can see an extension to see its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("D949F4D9-6270-4A31-AEFD-82805FD0FE6B"),
                Version = 1
            };

            // 15 grants create, read, update and delete on the file when the user holds update on
            // the linked extension.
            yield return new SystemRule()
            {
                Name = "Extension manage content",
                Rule = "resource.Extensions.HasPrivilege(\"Update\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 15,
                Comment = "Allows everyone that can update an extension to manage its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("9D49A381-A510-4921-AB52-305691A43239"),
                Version = 1
            };

            // Read on a file follows read on its content library.
            yield return new SystemRule()
            {
                Name = "Content library content",
                Rule = "resource.ContentLibrarys.HasPrivilege(\"Read\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 2,
                Comment = "Allows everyone that can see a content library to see its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("7BFBD5DF-91C8-4E56-B492-0933ADB7830A"),
                Version = 1
            };

            // Full management (15) of a file follows update on its content library.
            yield return new SystemRule()
            {
                Name = "Content library manage content",
                Rule = "resource.ContentLibrarys.HasPrivilege(\"Update\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 15,
                Comment = "Allows everyone that can update a content library to manage its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("60BAF5F3-09F6-4B88-A8C8-06E8C61E4344"),
                Version = 1
            };

            // This condition goes two steps: from the file to its app content, and from there to
            // the app. Read on that app grants read on the file.
            yield return new SystemRule()
            {
                Name = "ReadAppContentFiles",
                Rule = "resource.AppContents.App.HasPrivilege(\"Read\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 2,
                Comment = "Allows everyone that can see an app to see it's content files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("20371F5C-ECD3-47C4-828B-8E04092AFD28"),
                Version = 1
            };

            // Update on the owning app, reached through the app content, grants 15 on the file.
            yield return new SystemRule()
            {
                Name = "UpdateAppContentFiles",
                Rule = "resource.AppContents.App.HasPrivilege(\"Update\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 15,
                Comment = "Allows everyone that can update an app to manage it's content files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("8A68E611-E824-470B-9483-E5DF2E6C9516"),
                Version = 1
            };

            // Read on a file follows read on its shared content.
            yield return new SystemRule()
            {
                Name = "Shared content see content",
                Rule = "resource.SharedContents.HasPrivilege(\"Read\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 2,
                Comment = "Allows everyone that can see a shared content to see its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("CA41642D-38B3-4FC8-AB8C-BE4C62B76E73"),
                Version = 1
            };

            // Full management (15) of a file follows update on its shared content.
            yield return new SystemRule()
            {
                Name = "Shared content manage content",
                Rule = "resource.SharedContents.HasPrivilege(\"Update\")",
                ResourceFilter = "StaticContentReference_*",
                Actions = 15,
                Comment = "Allows everyone that can update a shared content to manage its corresponding files",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("31171F69-F7AA-4E6B-B50D-F1ABCD98AD48"),
                Version = 1
            };

            // The filter "App*" covers App_ as well as App.Object_ and the other App.* names. The
            // condition then narrows it to apps readable through their stream, and to published
            // objects of the app whose stream is readable. Objects of type app_appscript or
            // loadmodel are excluded even when published, so their read must come from another
            // rule.
            yield return new SystemRule()
            {
                Name = "Stream",
                Rule = "(resource.resourcetype = \"App\" and resource.stream.HasPrivilege(\"read\")) or ((resource.resourcetype = \"App.Object\" and resource.published =\"true\" and resource.objectType != \"app_appscript\" and resource.objectType != \"loadmodel\") and resource.app.stream.HasPrivilege(\"read\"))",
                ResourceFilter = "App*",
                Actions = 2,
                Comment = "The user should see the resource if he/she has read access to the stream it is published to",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("611D73CA-98AD-4BB8-B6C2-7269F3C460E2"),
                Version = 3
            };

            // Same all-bits mask as ServiceAccount, but RuleContext is Garvora only, so this rule
            // grants nothing in the Hub context.
            yield return new SystemRule()
            {
                Name = "RootAdmin",
                Rule = "user.roles = \"RootAdmin\"",
                ResourceFilter = "*",
                Actions = 4294967295L,
                Comment = "Root admin should have full access rights",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("A970B5C0-B3B1-4534-ABD0-8CC361A1CAC5"),
                Version = 1
            };

            // 6271 = 127 + 2048 + 4096, so this grants the seven lowest bits (1 through 64) plus
            // duplicate and approve. The comma list mixes exact prefixes such as "Stream_*" with
            // broader ones such as "App*" and "User*", which match every name beginning with those
            // letters.
            yield return new SystemRule()
            {
                Name = "SecurityAdmin",
                Rule = "user.roles = \"SecurityAdmin\"",
                ResourceFilter = "Stream_*,App*,Proxy*,VirtualProxy*,User*,SystemRule_*,CustomProperty*,Tag_*,DataConnection_*,ContentLibrary_*,FileExtension_*,FileExtensionWhiteList_*,Deployment_*,IdentityProviderSettings_*",
                Actions = 6271,
                Comment = "Security admin should have access rights to security related entities",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("4D829B74-F087-41E4-9C9A-CD46CF2C4769"),
                Version = 10
            };

            // This is a separate rule granting read only (2) on server node configuration, so
            // security admins see it without the 6271 mask above.
            yield return new SystemRule()
            {
                Name = "SecurityAdminServerNodeConfiguration",
                Rule = "user.roles = \"SecurityAdmin\"",
                ResourceFilter = "ServerNodeConfiguration_*",
                Actions = 2,
                Comment = "Security admin should have read rights on ServerNodeConfiguration entity",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("C95E6E17-5777-4417-B8FB-410E0006142D"),
                Version = 2
            };

            // Section rules grant read (2) only, on the listed License, TermsAcceptance,
            // ServiceStatus and GarvoraSection entries.
            yield return new SystemRule()
            {
                Name = "SecurityAdminGarvoraSections",
                Rule = "user.roles = \"SecurityAdmin\"",
                ResourceFilter = "License_*,TermsAcceptance_*,ServiceStatus_*,GarvoraSection_Stream,GarvoraSection_App,GarvoraSection_App.Object,GarvoraSection_AppDistributionStatus,GarvoraSection_CloudDistribution,GarvoraSection_SystemRule,GarvoraSection_DataConnection,GarvoraSection_Tag,GarvoraSection_Templates,GarvoraSection_Audit,GarvoraSection_ProxyService,GarvoraSection_VirtualProxyConfig,GarvoraSection_User,GarvoraSection_CustomPropertyDefinition,GarvoraSection_Certificates,GarvoraSection_Certificates.Export,GarvoraSection_ContentLibrary,GarvoraSection_AnalyticConnection,GarvoraSection_DeploymentSetup",
                Actions = 2,
                Comment = "Security admin should have access rights to security related sections",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("E21BCA12-C296-468C-B30A-D263B7C20D93"),
                Version = 8
            };

            // Grants full management (15) over the listed service, task and event resources for
            // the DeploymentAdmin role. "License*" and "Repository*" are prefix matches and cover
            // any names that start with them.
            yield return new SystemRule()
            {
                Name = "DeploymentAdmin",
                Rule = "user.roles = \"DeploymentAdmin\"",
                ResourceFilter = "ServiceCluster_*,ServerNodeConfiguration_*,Engine*,Proxy*,VirtualProxy*,Repository*,Printing*,Scheduler*,User*,CustomProperty*,Tag_*,License*,TermsAcceptance_*,ReloadTask_*,ExternalProgramTask_*,UserSyncTask_*,SchemaEvent_*,CompositeEvent_*,Deployment_*,IdentityProviderSettings_*,SystemNotification_*",
                Actions = 15,
                Comment = "Deployment admin should have access rights to deployment related entities",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("D8805F56-AB45-4C39-AB0D-C2FD08AAF44D"),
                Version = 11
            };

            // 6 = 2 + 4, so deployment admins get read and update on apps but not create or
            // delete.
            yield return new SystemRule()
            {
                Name = "DeploymentAdminAppAccess",
                Rule = "user.roles = \"DeploymentAdmin\"",
                ResourceFilter = "App_*",
                Actions = 6,
                Comment = "Deployment admin should have access rights to see and update apps in order to handle load balancing rules",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("006FB98E-F675-4646-B439-CB4FE2895BF5"),
                Version = 2
            };

            // The condition looks at the target rule's category, so deployment admins can manage
            // only system rules in the Sync, License or Generic categories. Security-category
            // rules such as the ones seeded here fall outside it.
            yield return new SystemRule()
            {
                Name = "DeploymentAdminRulesAccess",
                Rule = "user.roles = \"DeploymentAdmin\" and (resource.category = \"Sync\" or resource.category = \"License\" or resource.category = \"Generic\")",
                ResourceFilter = "SystemRule_*",
                Actions = 15,
                Comment = "Deployment admin should have access rights to manage sync and license rules",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("A8B7982E-5E62-4ED4-99DE-178BD0178126"),
                Version = 2
            };

            // Read (2) on the listed section and status entries. "GarvoraSection_License*" is a
            // prefix entry inside the list, and "LoadbalancingSelectList" appears without an
            // underscore suffix and is matched as written.
            yield return new SystemRule()
            {
                Name = "DeploymentAdminGarvoraSections",
                Rule = "user.roles = \"DeploymentAdmin\"",
                ResourceFilter = "License_*,TermsAcceptance_*,ServiceStatus_*,GarvoraSection_AppDistributionStatus,GarvoraSection_CloudDistribution,GarvoraSection_Tag,GarvoraSection_Templates,GarvoraSection_ServiceCluster,GarvoraSection_ServerNodeConfiguration,GarvoraSection_EngineService,GarvoraSection_ProxyService,GarvoraSection_VirtualProxyConfig,GarvoraSection_RepositoryService,GarvoraSection_SchedulerService,GarvoraSection_PrintingService,GarvoraSection_License*,GarvoraSection_Token,LoadbalancingSelectList,GarvoraSection_User,GarvoraSection_UserDirectory,GarvoraSection_CustomPropertyDefinition,GarvoraSection_Certificates,GarvoraSection_Certificates.Export,GarvoraSection_Task,GarvoraSection_App,GarvoraSection_SyncRule,GarvoraSection_LoadBalancingRule,GarvoraSection_Event,GarvoraSection_ReloadTask,GarvoraSection_UserSyncTask,GarvoraSection_Audit,GarvoraSection_DistributionPolicy,GarvoraSection_SystemNotification,GarvoraSection_SystemNotificationPolicy,GarvoraSection_DeploymentSetup",
                Actions = 2,
                Comment = "Deployment admin should have access rights to deployment related sections",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("B15F4DCB-9D7A-475B-BECE-12D89D65985C"),
                Version = 14
            };

            // This has the same 6271 mask as SecurityAdmin, but over content-oriented resources.
            // Both masks are the seven lowest bits plus duplicate and approve.
            yield return new SystemRule()
            {
                Name = "ContentAdmin",
                Rule = "user.roles = \"ContentAdmin\"",
                ResourceFilter = "Stream_*,App*,ReloadTask_*,ExternalProgramTask_*,UserSyncTask_*,SchemaEvent_*,User*,CustomProperty*,Tag_*,DataConnection_*,CompositeEvent_*,Extension_*,ContentLibrary_*,FileExtension_*,FileExtensionWhiteList_*,SystemNotification_*",
                Actions = 6271,
                Comment = "Content admin should have access rights to content related entities",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("5F57E8C8-C419-4B40-9BF5-8A0619444583"),
                Version = 11
            };

            // Content admins may manage Security-category rules only when the rule's filter
            // matches one of the four patterns. Each pattern is a prefix followed by a hyphenated
            // 8-4-4-4-12 run of word characters, as in an id naming one stream, data connection,
            // content library or extension. A filter like "Stream_*" does not fit that pattern.
            // Generic rules in the SystemNotification subcategory are also allowed.
            yield return new SystemRule()
            {
                Name = "ContentAdminRulesAccess",
                Rule = "user.roles = \"ContentAdmin\" and (resource.category = \"Security\" and (resource.resourcefilter matches \"Stream_\\w{8}-\\w{4}-\\w{4}-\\w{4}-\\w{12}\" or resource.resourcefilter matches \"DataConnection_\\w{8}-\\w{4}-\\w{4}-\\w{4}-\\w{12}\" or resource.resourcefilter matches \"ContentLibrary_\\w{8}-\\w{4}-\\w{4}-\\w{4}-\\w{12}\" or resource.resourcefilter matches \"Extension_\\w{8}-\\w{4}-\\w{4}-\\w{4}-\\w{12}\") or (resource.category = \"Generic\" and resource.subcategory = \"SystemNotification\"))",
                ResourceFilter = "SystemRule_*",
                Actions = 15,
                Comment = "Content admin should have access rights to manage security rules for streams, data connections, content libraries and extensions",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("40471E4E-F92C-46D8-8F88-4D718792A5FA"),
                Version = 4
            };

            // Read (2) on the content-related section entries, so the section names a content
            // admin sees are those listed here.
            yield return new SystemRule()
            {
                Name = "ContentAdminGarvoraSections",
                Rule = "user.roles = \"ContentAdmin\"",
                ResourceFilter = "License_*,TermsAcceptance_*,GarvoraSection_Stream,GarvoraSection_App,GarvoraSection_App.Object,GarvoraSection_AppDistributionStatus,GarvoraSection_CloudDistribution,GarvoraSection_DataConnection,GarvoraSection_Tag,GarvoraSection_User,GarvoraSection_CustomPropertyDefinition,GarvoraSection_Task,GarvoraSection_Event,GarvoraSection_SchemaEvent,GarvoraSection_CompositeEvent,GarvoraSection_Extension,GarvoraSection_ReloadTask,GarvoraSection_UserSyncTask,GarvoraSection_ContentLibrary,GarvoraSection_Audit,GarvoraSection_AnalyticConnection,GarvoraSection_SystemNotification,GarvoraSection_SystemNotificationPolicy,GarvoraSection_DeploymentSetup",
                Actions = 2,
                Comment = "Content admin should have access rights to content related sections",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("3BB63892-9CF6-483B-82DD-E6468BA60906"),
                Version = 11
            };

            // Read on every resource type except TransientObject resources named GarvoraSection_*. The
            // sections an audit admin sees therefore come only from AuditAdminGarvoraSections.
            yield return new SystemRule()
            {
                Name = "AuditAdmin",
                Rule = "user.roles = \"AuditAdmin\" and !(resource.resourcetype = \"TransientObject\" and resource.name like \"GarvoraSection_*\")",
                ResourceFilter = "*",
                Actions = 2,
                Comment = "Audit admin should have access rights to audit entities",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("7941DDD4-219E-4B34-9D4E-104874F4D6F8"),
                Version = 3
            };

            // This is the only grant of GarvoraSection_* entries for audit admins, because the
            // AuditAdmin rule above excludes them. It also grants read on license and terms
            // acceptance.
            yield return new SystemRule()
            {
                Name = "AuditAdminGarvoraSections",
                Rule = "user.roles = \"AuditAdmin\"",
                ResourceFilter = "License_*,TermsAcceptance_*,GarvoraSection_AppDistributionStatus,GarvoraSection_CloudDistribution,GarvoraSection_Tag,GarvoraSection_Audit,GarvoraSection_DeploymentSetup",
                Actions = 2,
                Comment = "Audit admin should have access rights to audit related sections",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("4DFD8865-8BC0-4B3A-8572-D5B02E2008F3"),
                Version = 4
            };

            // 34 = 32 + 2, so non-anonymous users get read and publish on this one stream. The
            // filter is built by concatenating the stream's constant id, so it names a single
            // stream rather than a pattern.
            yield return new SystemRule()
            {
                Name = "StreamEveryone",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "Stream_" + SeedConstants.EveryoneStreamId.ToString(),
                Actions = 34,
                Comment = "The default stream called Everyone should be visible for all users and all users should be able to publish to it",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("278155D1-37E2-4CE1-A760-43F3B0E795E3"),
                Version = 1
            };

            // This is the anonymous counterpart of StreamEveryone. Read only (2) on the same
            // stream, and only in the GarvovexSenseOnly context.
            yield return new SystemRule()
            {
                Name = "StreamEveryoneAnonymous",
                Rule = "user.IsAnonymous()",
                ResourceFilter = "Stream_" + SeedConstants.EveryoneStreamId.ToString(),
                Actions = 2,
                Comment = "The default stream called Everyone should be visible for anonymous users",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("CC2CACD4-0380-4A45-A707-AB6F2284DD9D"),
                Version = 2
            };

            // Any of the five listed admin roles is enough to get read on the monitoring stream.
            // Publish on that stream is split into the next rule with a narrower role list.
            yield return new SystemRule()
            {
                Name = "StreamMonitoringAppsRead",
                Rule = "user.roles = \"RootAdmin\" or user.roles = \"ContentAdmin\" or user.roles = \"SecurityAdmin\" or user.roles = \"DeploymentAdmin\" or user.roles = \"AuditAdmin\"",
                ResourceFilter = "Stream_" + SeedConstants.MonitoringAppsStreamId.ToString(),
                Actions = 2,
                Comment = "The default stream called Monitoring apps should be visible for default Administrators",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("3F6652AF-356A-4CC7-AEA6-EC4CB0543820"),
                Version = 5
            };

            // Publish (32) on the monitoring stream goes to three of the five roles above, so
            // DeploymentAdmin and AuditAdmin can see it but not publish. The SeedId is written in
            // lowercase, which Guid parsing accepts the same as uppercase.
            yield return new SystemRule()
            {
                Name = "StreamMonitoringAppsPublish",
                Rule = "user.roles = \"RootAdmin\" or user.roles = \"ContentAdmin\" or user.roles = \"SecurityAdmin\"",
                ResourceFilter = "Stream_" + SeedConstants.MonitoringAppsStreamId.ToString(),
                Actions = 32,
                Comment = "RootAdmin, ContentAdmin and SecurityAdmin should be able to publish to the default stream called Monitoring apps",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("0d090e5d-714c-4ea7-8258-7232574db512"),
                Version = 1
            };

            // The condition "true" grants read on this one library to every user, anonymous
            // included.
            yield return new SystemRule()
            {
                Name = "Default content library",
                Rule = "true",
                ResourceFilter = "ContentLibrary_" + SeedConstants.DefaultContentLibraryId.ToString(),
                Actions = 2,
                Comment = "The default content library should be visible for all users",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("DF595D66-390E-465E-A494-ACD2EBBB09DF"),
                Version = 2
            };

            // Create (1) on temporary content for non-anonymous users. Later read or delete by an
            // anonymous owner comes from OwnerAnonymousTempContent.
            yield return new SystemRule()
            {
                Name = "Temporary content",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "TempContent_*",
                Actions = 1,
                Comment = "Allows everyone except anonymous users to create temporary content",
                Category = "Security",
                Type = "ReadOnly",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("1D28026A-02A3-4241-BF05-C0313C7B32CE"),
                Version = 1
            };

            // Read on the single upload connection identified by its constant id, for
            // non-anonymous users.
            yield return new SystemRule()
            {
                Name = "File upload connection object",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "DataConnection_" + SeedConstants.FileUploadFolderConnectionId.ToString(),
                Actions = 2,
                Comment = "Data connection used for uploading files to server",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("2D0B2B23-9235-4097-B0A1-243F916C3AE0"),
                Version = 1
            };

            // This is unconditional read on the home section in both contexts. The task section
            // below is limited to GarvovexSenseOnly.
            yield return new SystemRule()
            {
                Name = "HubSectionHome",
                Rule = "true",
                ResourceFilter = "HubSection_Home",
                Actions = 2,
                Comment = "Allows all users to access the home hub section",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("957861f4-d666-443e-a90d-441cd535d9b7"),
                Version = 2
            };

            // Unconditional read on the task section, only in the GarvovexSenseOnly context.
            yield return new SystemRule()
            {
                Name = "HubSectionTask",
                Rule = "true",
                ResourceFilter = "HubSection_Task",
                Actions = 2,
                Comment = "Allows all users to access the task hub section",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("94f730d8-bc82-4e8f-be7c-a3b711a60c8c"),
                Version = 1
            };

            // The Empty() branch lets a link be created before any template app is set. When one
            // is set, read on it is required.
            yield return new SystemRule()
            {
                Name = "CreateOdagLinks",
                Rule = "!user.IsAnonymous() and (resource.templateApp.Empty() or resource.templateApp.HasPrivilege(\"read\"))",
                ResourceFilter = "OdagLink_*",
                Actions = 1,
                Comment = "Non-anonymous users with read access to the ODAG template app can create links and it is possible to create a link without first knowing the template app",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("9230F965-552C-40F8-9071-9ABB9222B766"),
                Version = 1
            };

            // Read on ODAG links needs only a non-anonymous user, with no check on the template
            // app.
            yield return new SystemRule()
            {
                Name = "ReadOdagLinks",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "OdagLink_*",
                Actions = 2,
                Comment = "Non-anonymous users can read ODAG links",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("58CC0ED7-8FCB-4864-95A9-94CE74770B40"),
                Version = 2
            };

            // Each related item is optional in the same way: an empty selectionApp or link passes
            // its clause. One that is present must be readable.
            yield return new SystemRule()
            {
                Name = "CreateOdagLinkUsage",
                Rule = "!user.IsAnonymous() and (resource.selectionApp.Empty() or resource.selectionApp.HasPrivilege(\"read\")) and (resource.link.Empty() or resource.link.HasPrivilege(\"read\"))",
                ResourceFilter = "OdagLinkUsage_*",
                Actions = 1,
                Comment = "Non-anonymous users with read access to the selectionApp and read access to the link can create OdagLinkUsages",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("3FCC48AD-4EBF-4353-A858-81E7EADFE091"),
                Version = 2
            };

            // Unlike create, read has no Empty() branch, so a usage without a selection app fails
            // HasPrivilege. Whether that counts as false depends on the rule evaluator.
            yield return new SystemRule()
            {
                Name = "ReadOdagLinkUsage",
                Rule = "!user.IsAnonymous() and resource.selectionApp.HasPrivilege(\"read\")",
                ResourceFilter = "OdagLinkUsage_*",
                Actions = 2,
                Comment = "Non-anonymous users with read access to the selection app can read its OdagLinkUsages",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("A5212B76-B4A5-4927-98B8-6737D1A7DE14"),
                Version = 2
            };

            // 10 = 8 + 2, read and delete. It uses the same condition as ReadOdagLinkUsage, so
            // anyone who can read a usage can delete it.
            yield return new SystemRule()
            {
                Name = "DeleteOdagLinkUsage",
                Rule = "!user.IsAnonymous() and resource.selectionApp.HasPrivilege(\"read\")",
                ResourceFilter = "OdagLinkUsage_*",
                Actions = 10,
                Comment = "Non-anonymous users with read access on the selection app can delete OdagLinkUsages for that app",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("07C98AF2-C30C-4BD5-AF90-B4DABA7B0558"),
                Version = 1
            };

            // Create (1) on requests needs read on the link. There is no Empty() branch here, so
            // the link must be present.
            yield return new SystemRule()
            {
                Name = "CreateOdagRequest",
                Rule = "!user.IsAnonymous() and (resource.link.HasPrivilege(\"read\"))",
                ResourceFilter = "OdagRequest_*",
                Actions = 1,
                Comment = "Non-anonymous users with read access to the link can create new Requests using that link",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("32E1C65E-D7B4-461D-978B-B447DA5BAB9C"),
                Version = 1
            };

            // Read on every analytic connection for non-anonymous users, in the GarvovexSenseOnly
            // context.
            yield return new SystemRule()
            {
                Name = "ReadAnalyticConnectionEveryone",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "AnalyticConnection_*",
                Actions = 2,
                Comment = "Non-anonymous users can read an analytic connection",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GarvovexSenseOnly,
                SeedId = new System.Guid("372a7de1-74e4-4f7c-bb2e-9d0dd1a48050"),
                Version = 1
            };

            // Full management (15) of analytic connections for the three roles, in both contexts.
            // Read for everyone else comes from the rule above.
            yield return new SystemRule()
            {
                Name = "ManageAnalyticConnection",
                Rule = "user.roles = \"RootAdmin\" or user.roles = \"ContentAdmin\" or user.roles = \"SecurityAdmin\"",
                ResourceFilter = "AnalyticConnection_*",
                Actions = 15,
                Comment = "RootAdmin, ContentAdmin and SecurityAdmin roles should be able to manage an analytical connection",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("d977fab8-f53f-4172-bd8c-f3909b2730e5"),
                Version = 1
            };

            // The prefix "CustomProperty*" covers both the definitions and any other names
            // starting with it. The rule grants read to non-anonymous users.
            yield return new SystemRule()
            {
                Name = "ReadCustomProperties",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "CustomProperty*",
                Actions = 2,
                Comment = "Non-anonymous users can read custom property definitions and values",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA,
                SeedId = new System.Guid("eebbf6ad-d23a-4ff3-98d2-2df81c02b6a0"),
                Version = 1
            };

            // This is the only rule that sets Disabled, so it is seeded in an inactive state and
            // grants nothing until it is enabled. The filter's leading and trailing wildcards
            // match any name containing TaskOperational.
            yield return new SystemRule()
            {
                Disabled = true,
                Name = "GARVORACachingSupport",
                Rule = "!user.IsAnonymous()",
                ResourceFilter = "Execution*,*TaskOperational*",
                Actions = 2,
                Comment = "Enable this rule along with isGarvoraCachingEnabled flag to support GARVORA-caching",
                Category = "Security",
                Type = "Default",
                RuleContext = RuleContextEnum.GARVORAOnly,
                SeedId = new System.Guid("cb55098e-e5c8-4cf8-9cde-0c37814b8b09"),
                Version = 1
            };
        }
    }
}
