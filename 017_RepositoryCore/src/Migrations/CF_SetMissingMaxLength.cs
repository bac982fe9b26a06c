using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
	[GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
	public sealed class CF_SetMissingMaxLength : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(CF_SetMissingMaxLength));

		string IMigrationMetadata.Id
		{
			get
			{
				return "201801300925498_CF_SetMissingMaxLength";
			}
		}

		string IMigrationMetadata.Source
		{
			get
			{
				return null;
			}
		}

		string IMigrationMetadata.Target
		{
			get
			{
				return this.Resources.GetString("Target");
			}
		}

		public CF_SetMissingMaxLength()
		{
		}

		public override void Up()
		{
			TruncateColumn("dbo.AnalyticConnections", "Host", 255);
			TruncateColumn("dbo.SharedContents", "Uri", 1024);
			TruncateColumn("dbo.ServerNodeConfigurations", "HostName", 255);
			TruncateColumn("dbo.VirtualProxyConfigs", "AuthenticationModuleRedirectUri", 1024);
			TruncateColumn("dbo.VirtualProxyConfigs", "SessionModuleBaseUri", 1024);
			TruncateColumn("dbo.VirtualProxyConfigs", "LoadBalancingModuleBaseUri", 1024);
			TruncateColumn("dbo.VirtualProxyConfigs", "HeaderAuthenticationHeaderName", 256);
			TruncateColumn("dbo.VirtualProxyConfigs", "SessionCookieHeaderName", 256);
			TruncateColumn("dbo.VirtualProxyConfigs", "SamlHostUri", 1024);
			TruncateColumn("dbo.VirtualProxyConfigs", "MagicLinkHostUri", 1024);
			TruncateColumn("dbo.OdagRequests", "Engine", 255);
			TruncateColumn("dbo.LicenseAnalyzerAccessUsages", "HostName", 255);
			TruncateColumn("dbo.LicenseLoginAccessUsages", "HostName", 255);
			TruncateColumn("dbo.LicenseProfessionalAccessUsages", "HostName", 255);
			TruncateColumn("dbo.Licenses", "Lef", 1023);
			TruncateColumn("dbo.LicenseUserAccessUsages", "HostName", 255);
			TruncateColumn("dbo.LocalConfigs", "HostName", 255);
			base.AlterColumn("dbo.AnalyticConnections", "Host", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.SharedContents", "Uri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.ServerNodeConfigurations", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "AuthenticationModuleRedirectUri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SessionModuleBaseUri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "LoadBalancingModuleBaseUri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "HeaderAuthenticationHeaderName", (ColumnBuilder c) => c.String(null, new int?(256), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SessionCookieHeaderName", (ColumnBuilder c) => c.String(new bool?(false), new int?(256), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SamlHostUri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "MagicLinkHostUri", (ColumnBuilder c) => c.String(null, new int?(1024), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.OdagRequests", "Engine", (ColumnBuilder c) => c.String(null, new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseAnalyzerAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseLoginAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseProfessionalAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.Licenses", "Lef", (ColumnBuilder c) => c.String(null, new int?(1023), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseUserAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LocalConfigs", "HostName", (ColumnBuilder c) => c.String(new bool?(false), new int?(255), null, null, null, null, null, null, null), null);
		}

		public override void Down()
		{
			base.AlterColumn("dbo.LocalConfigs", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseUserAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.Licenses", "Lef", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseProfessionalAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseLoginAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.LicenseAnalyzerAccessUsages", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.OdagRequests", "Engine", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "MagicLinkHostUri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SamlHostUri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SessionCookieHeaderName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "HeaderAuthenticationHeaderName", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "LoadBalancingModuleBaseUri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "SessionModuleBaseUri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.VirtualProxyConfigs", "AuthenticationModuleRedirectUri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.ServerNodeConfigurations", "HostName", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.SharedContents", "Uri", (ColumnBuilder c) => c.String(null, null, null, null, null, null, null, null, null), null);
			base.AlterColumn("dbo.AnalyticConnections", "Host", (ColumnBuilder c) => c.String(new bool?(false), null, null, null, null, null, null, null, null), null);
		}

		private void TruncateColumn(string table, string name, int maxLength)
		{
			table = (table.StartsWith("dbo.") ? table.Substring("dbo.".Length) : table);
			base.Sql(string.Format("UPDATE \"{0}\" SET \"{1}\" = left(\"{2}\", {3}) WHERE length(\"{4}\") > {5}", table, name, name, maxLength, name, maxLength), false, null);
		}
	}
}
