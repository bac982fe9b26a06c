namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// A configuration object that a server node registration carries beside the entities. The model has no table for
	/// these: registration gives each its Id, and the default configuration sync takes those whose Ids the container
	/// lists.
	/// </summary>
	[DataContract]
	public abstract class DefaultConfigurationObject
	{
		[DataMember(Name="id", IsRequired=false)]
		public Guid Id { get; set; }

		/// <summary>
		/// Sets a new Id if none is set yet.
		/// </summary>
		public virtual void Identify()
		{
			if (Id == Guid.Empty)
				Id = Guid.NewGuid();
		}
	}

	[DataContract]
	public class MergeField : DefaultConfigurationObject
	{
		[DataMember(Name="fieldDescriptionItems", IsRequired=false)]
		public List<FieldDescriptionItem> FieldDescriptionItems { get; set; } = new List<FieldDescriptionItem>();
	}

	[DataContract]
	public class FieldDescriptionItem : DefaultConfigurationObject
	{
	}

	[DataContract]
	public class DefaultSiteSecurityConfiguration : DefaultConfigurationObject
	{
	}

	[DataContract]
	public class UserLockConfiguration : DefaultConfigurationObject
	{
	}

	[DataContract]
	public class AuditConfiguration : DefaultConfigurationObject
	{
	}

	[DataContract]
	public class DocumentLocationConfiguration : DefaultConfigurationObject
	{
	}

	/// <summary>
	/// The security rules that registration upserts.
	/// </summary>
	[DataContract]
	public class RegistrationRuleContainer
	{
		[DataMember(Name="ruleSecurityUpsertArray", IsRequired=false)]
		public SystemRule[] RuleSecurityUpsertArray { get; set; }
	}
}
