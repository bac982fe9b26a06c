/*
 * Holds the settings of an engine service as a thin wrapper over an inner object that stores every
 * value and an immutable flag. Each property reads straight from innerObj. Most setters first
 * create innerObj if it is missing, and if it is frozen they swap in the result of its
 * ToMutable(), so a frozen inner object is not written through those setters. ToImmutable builds a
 * frozen copy bound to a cache, and ToMutable and GetCopyFromCache hand out new wrappers over an
 * unfrozen or the same inner object. The GetScalarCopy family, CopyFrom and GetFullCopy copy
 * values between wrappers, and Equals, GetHashCode and GetPropertyValues expose the values for
 * comparison and as text.
 */
namespace Repository.Domain.Model
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;
	using System.Runtime.Serialization;
	using Garvovex.Sense.ExtendedFramework;
	using Garvovex.Sense.ExtendedFramework.Attributes;
	using global::Repository.Domain.Attributes;
	using global::Repository.Domain.Model.Interfaces;
	using global::Repository.Domain.Validation;

    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization. ListenerPortsString
    /// and the EngineService reference stay out of the serialized form. ListenerPorts and the eight
    /// non-persisted core-mask values are serialized even though they are marked NotMapped.
    /// </summary>
    [DataContract]
	[AllowedSecurityActions((long)SecurityActions.All)]
	[RootObjectType(typeof(EngineService))]
	[Resource(Name = "Settings", FullName = "EngineService.Settings", Operations = Operations.All)]
	public class EngineServiceSettings : AbstractRepositoryObject, ICopyable<EngineServiceSettings>, IValidatable<EngineServiceSettings>, IRebuildableEntity
	{
		/// <summary>
		/// Backing store for every value; the wrapper keeps no settings of its own. Every
		/// constructor assigns it, so getters read it without a null check. A setter that finds it
		/// frozen replaces this reference instead of changing the object it points to, so other
		/// wrappers that share that object keep their values.
		/// </summary>
		private global::Repository.Domain.Model.InnerEngineServiceSettings innerObj;
		/// <summary>
		/// Private pass-through to the cache reference held on innerObj. ToImmutable uses it as the
		/// fallback when no cache argument is given, and SyncRelatedCache requires it to be set.
		/// Reading it while innerObj is null would throw NullReferenceException.
		/// </summary>
		ICachedEntity _cache{get { return innerObj._cache; } set { innerObj._cache = value; }}
		
		/// <summary>
		/// Lets callers fail fast before editing: it throws InvalidOperationException when innerObj
		/// is frozen. The property setters do not call it; they swap in a mutable inner object
		/// instead. A caller that wants an error rather than a silent unfreeze must call this
		/// first.
		/// </summary>
		public void CheckIsMutable(){
			if(innerObj.Immutable){throw new InvalidOperationException("Immutable object is not abled to be updated.");}
		}

		/// <summary>
		/// Key property. Like every getter in this class, it reads innerObj directly and would only
		/// throw if innerObj were null, which the constructors rule out.
		/// </summary>
		[Key]
		[InCondensed]
		[StandardProperty]
		[DataMember(Name = "id")]
		public override Guid ID
		{
			get { return innerObj.ID; }
			set {
				// Lazy creation covers a wrapper whose innerObj was never set. Every setter except
				// the eight non-persisted MaxCoreMask setters repeats these two guards, in this
				// order.
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				// Copy-on-write step: when the inner object is frozen, for example one built by
				// ToImmutable or shared through GetCopyFromCache, this wrapper is pointed at the
				// result of its ToMutable() before the write. Any other wrapper still holds the
				// frozen object. This check must come after the null check, because reading
				// Immutable on null would throw.
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ID = value; }
		}

		/// <summary>
		/// The DefaultValue attribute is metadata only. A new instance gets its actual starting
		/// value from DateTimeUtilities.SQLMinValue in the constructor, so change the two together.
		/// </summary>
		[Required]
		[StandardProperty]
		[DataMember(Name = "createdDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime CreatedDate
		{
			get { return innerObj.CreatedDate; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreatedDate = value; }
		}

		[Required]
		[StandardProperty]
		[DataMember(Name = "modifiedDate")]
		[DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
		public override DateTime ModifiedDate
		{
			get { return innerObj.ModifiedDate; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedDate = value; }
		}

		/// <summary>
		/// MaxLength with no argument lets the store use its maximum length. The constructor starts
		/// this at an empty string, and GetPropertyValues turns a null here into an empty string as
		/// well.
		/// </summary>
		[Required]
		[StandardProperty]
		[MaxLength]
		[DataMember(Name = "modifiedByUserName")]
		[DefaultValue("")]
		public override string ModifiedByUserName
		{
			get { return innerObj.ModifiedByUserName; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ModifiedByUserName = value; }
		}

		/// <summary>
		/// A mapped string with no DataMember, so it is stored but not serialized. Neither the
		/// constructor nor any copy method here assigns it, so its value depends on innerObj.
		/// GetPropertyValues reports it under both the ListenerPorts and ListenerPortsString keys.
		/// </summary>
		[MaxLength]
		[DefaultValue("")]
		public string ListenerPortsString
		{
			get { return innerObj.ListenerPortsString; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ListenerPortsString = value; }
		}

		/// <summary>
		/// A NotMapped array that is serialized as listenerPorts; the constructor starts it as a
		/// one-element array holding 4747. Equals and GetHashCode do not look at it. Two instances
		/// that differ only in their ports therefore compare equal and hash alike.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "listenerPorts")]
		[DefaultValue(new int[] {4747})]
		public virtual int[] ListenerPorts
		{
			get { return innerObj.ListenerPorts; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ListenerPorts = value; }
		}

		/// <summary>
		/// From here on, each IsOptional setting carries a DefaultValue that repeats the value the
		/// constructor assigns. A new instance starts with the constructor assignment, not the
		/// attribute, so keep the two in step when changing either.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "overlayDocuments")]
		[DefaultValue(true)]
		public virtual
		bool OverlayDocuments
		{
			get { return innerObj.OverlayDocuments; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.OverlayDocuments = value; }
		}

		[IsOptional]
		[DataMember(Name = "autosaveInterval")]
		[DefaultValue(30)]
		public virtual
		int AutosaveInterval
		{
			get { return innerObj.AutosaveInterval; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AutosaveInterval = value; }
		}

		[IsOptional]
		[DataMember(Name = "documentTimeout")]
		[DefaultValue(28800)]
		public virtual
		int DocumentTimeout
		{
			get { return innerObj.DocumentTimeout; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.DocumentTimeout = value; }
		}

		/// <summary>
		/// MaxLength caps it at 32767 characters. It starts empty, and in Equals and GetHashCode a
		/// null value equals only null and hashes as 0.
		/// </summary>
		[IsOptional]
		[MaxLength(32767)]
		[DataMember(Name = "tableFilesDirectory")]
		[DefaultValue("")]
		public virtual
		string TableFilesDirectory
		{
			get { return innerObj.TableFilesDirectory; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.TableFilesDirectory = value; }
		}

		/// <summary>
		/// Besides the standard properties, only this setting and EngineService are Required. The
		/// constructor gives it a non-empty fixed path in a verbatim string, so the backslashes are
		/// literal characters and no escape processing happens.
		/// </summary>
		[Required]
		[MaxLength(32767)]
		[DataMember(Name = "documentDirectory")]
		[DefaultValue(@"C:\ProgramData\Garvovex\Sense\Apps\")]
		public virtual
		string DocumentDirectory
		{
			get { return innerObj.DocumentDirectory; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.DocumentDirectory = value; }
		}

		[IsOptional]
		[DataMember(Name = "genericUndoBufferMaxSize")]
		[DefaultValue(100)]
		public virtual
		int GenericUndoBufferMaxSize
		{
			get { return innerObj.GenericUndoBufferMaxSize; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.GenericUndoBufferMaxSize = value; }
		}

		[IsOptional]
		[DataMember(Name = "qvLogEnabled")]
		[DefaultValue(true)]
		public virtual
		bool QvLogEnabled
		{
			get { return innerObj.QvLogEnabled; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.QvLogEnabled = value; }
		}

		[IsOptional]
		[DataMember(Name = "globalLogMinuteInterval")]
		[DefaultValue(5)]
		public virtual
		int GlobalLogMinuteInterval
		{
			get { return innerObj.GlobalLogMinuteInterval; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.GlobalLogMinuteInterval = value; }
		}

		/// <summary>
		/// DefaultValue names the enum member by the string Basic, which is parsed by name. This
		/// verbosity and every verbosity below take part in Equals and GetHashCode, but
		/// GetPropertyValues lists none of them.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "auditActivityLogVerbosity")]
		[DefaultValue(typeof(AuditActivityLogVerbosityEnum), "Basic")]
		public virtual
		AuditActivityLogVerbosityEnum AuditActivityLogVerbosity
		{
			get { return innerObj.AuditActivityLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AuditActivityLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "auditSecurityLogVerbosity")]
		[DefaultValue(typeof(AuditActivityLogVerbosityEnum), "Basic")]
		public virtual
		AuditActivityLogVerbosityEnum AuditSecurityLogVerbosity
		{
			get { return innerObj.AuditSecurityLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AuditSecurityLogVerbosity = value; }
		}

		/// <summary>
		/// The ServiceLogVerbosityEnum settings from here to SseLogVerbosity share one enum type.
		/// The constructor gives each one Info or Off, as its own DefaultValue states.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "serviceLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Info")]
		public virtual
		ServiceLogVerbosityEnum ServiceLogVerbosity
		{
			get { return innerObj.ServiceLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ServiceLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "systemLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Info")]
		public virtual
		ServiceLogVerbosityEnum SystemLogVerbosity
		{
			get { return innerObj.SystemLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.SystemLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "performanceLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Info")]
		public virtual
		ServiceLogVerbosityEnum PerformanceLogVerbosity
		{
			get { return innerObj.PerformanceLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.PerformanceLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "httpTrafficLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Off")]
		public virtual
		ServiceLogVerbosityEnum HttpTrafficLogVerbosity
		{
			get { return innerObj.HttpTrafficLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.HttpTrafficLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "externalServicesLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Off")]
		public virtual
		ServiceLogVerbosityEnum ExternalServicesLogVerbosity
		{
			get { return innerObj.ExternalServicesLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ExternalServicesLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "qixPerformanceLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Off")]
		public virtual
		ServiceLogVerbosityEnum QixPerformanceLogVerbosity
		{
			get { return innerObj.QixPerformanceLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.QixPerformanceLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "auditLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Off")]
		public virtual
		ServiceLogVerbosityEnum AuditLogVerbosity
		{
			get { return innerObj.AuditLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AuditLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "sessionLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Info")]
		public virtual
		ServiceLogVerbosityEnum SessionLogVerbosity
		{
			get { return innerObj.SessionLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.SessionLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "trafficLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Off")]
		public virtual
		ServiceLogVerbosityEnum TrafficLogVerbosity
		{
			get { return innerObj.TrafficLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.TrafficLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "sseLogVerbosity")]
		[DefaultValue(typeof(ServiceLogVerbosityEnum), "Info")]
		public virtual
		ServiceLogVerbosityEnum SseLogVerbosity
		{
			get { return innerObj.SseLogVerbosity; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.SseLogVerbosity = value; }
		}

		[IsOptional]
		[DataMember(Name = "allowDataLineage")]
		[DefaultValue(true)]
		public virtual
		bool AllowDataLineage
		{
			get { return innerObj.AllowDataLineage; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.AllowDataLineage = value; }
		}

		/// <summary>
		/// The low and high percentages are independent ints in this class. Any ordering between
		/// them or range such as 0 to 100 would have to be enforced by the validator passed to
		/// Validate.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "workingSetSizeLoPct")]
		[DefaultValue(70)]
		public virtual
		int WorkingSetSizeLoPct
		{
			get { return innerObj.WorkingSetSizeLoPct; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.WorkingSetSizeLoPct = value; }
		}

		[IsOptional]
		[DataMember(Name = "workingSetSizeHiPct")]
		[DefaultValue(90)]
		public virtual
		int WorkingSetSizeHiPct
		{
			get { return innerObj.WorkingSetSizeHiPct; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.WorkingSetSizeHiPct = value; }
		}

		/// <summary>
		/// A plain int rather than an enum, so any int value is accepted and kept as assigned.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "workingSetSizeMode")]
		[DefaultValue(2)]
		public virtual
		int WorkingSetSizeMode
		{
			get { return innerObj.WorkingSetSizeMode; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.WorkingSetSizeMode = value; }
		}

		/// <summary>
		/// Stored as a double while its DefaultValue is the int literal 0; the constructor assigns
		/// 0D. GetPropertyValues formats it with the current culture, so a fractional value may use
		/// a comma as the decimal separator.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "cpuThrottlePercentage")]
		[DefaultValue(0)]
		public virtual
		double CpuThrottlePercentage
		{
			get { return innerObj.CpuThrottlePercentage; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CpuThrottlePercentage = value; }
		}

		[IsOptional]
		[DataMember(Name = "standardReload")]
		[DefaultValue(true)]
		public virtual
		bool StandardReload
		{
			get { return innerObj.StandardReload; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.StandardReload = value; }
		}

		/// <summary>
		/// Each core-mask value comes in two forms: a Persisted form, mapped and using the guarded
		/// setter, and a NotMapped form. ToImmutable and GetPropertyValues carry only the Persisted
		/// forms. GetScalarCopy, GetFullCopy, Equals and GetHashCode carry both.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "maxCoreMaskPersisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskPersisted
		{
			get { return innerObj.MaxCoreMaskPersisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskPersisted = value; }
		}

		/// <summary>
		/// The setter assigns to the current innerObj directly, without the creation and unfreezing
		/// steps the mapped setters use. ToImmutable does not copy this value.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMask")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMask
		{
			get { return innerObj.MaxCoreMask; }
			// Writes to whatever innerObj is now. In the constructor and in GetScalarCopy a
			// guarded setter has always run first, so innerObj exists by this point.
			set {innerObj.MaxCoreMask = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskHiPersisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskHiPersisted
		{
			get { return innerObj.MaxCoreMaskHiPersisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskHiPersisted = value; }
		}

		/// <summary>
		/// Same direct-write setter as MaxCoreMask; ToImmutable and GetPropertyValues leave it out.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskHi")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskHi
		{
			get { return innerObj.MaxCoreMaskHi; }
			set {innerObj.MaxCoreMaskHi = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp1Persisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp1Persisted
		{
			get { return innerObj.MaxCoreMaskGrp1Persisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp1Persisted = value; }
		}

		/// <summary>
		/// Same pattern as MaxCoreMask, for group 1; its Hi and its Persisted counterparts follow
		/// the same split.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp1")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp1
		{
			get { return innerObj.MaxCoreMaskGrp1; }
			set {innerObj.MaxCoreMaskGrp1 = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp1HiPersisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp1HiPersisted
		{
			get { return innerObj.MaxCoreMaskGrp1HiPersisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp1HiPersisted = value; }
		}

		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp1Hi")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp1Hi
		{
			get { return innerObj.MaxCoreMaskGrp1Hi; }
			set {innerObj.MaxCoreMaskGrp1Hi = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp2Persisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp2Persisted
		{
			get { return innerObj.MaxCoreMaskGrp2Persisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp2Persisted = value; }
		}

		/// <summary>
		/// Same pattern as MaxCoreMask, for group 2.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp2")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp2
		{
			get { return innerObj.MaxCoreMaskGrp2; }
			set {innerObj.MaxCoreMaskGrp2 = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp2HiPersisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp2HiPersisted
		{
			get { return innerObj.MaxCoreMaskGrp2HiPersisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp2HiPersisted = value; }
		}

		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp2Hi")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp2Hi
		{
			get { return innerObj.MaxCoreMaskGrp2Hi; }
			set {innerObj.MaxCoreMaskGrp2Hi = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp3Persisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp3Persisted
		{
			get { return innerObj.MaxCoreMaskGrp3Persisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp3Persisted = value; }
		}

		/// <summary>
		/// Same pattern as MaxCoreMask, for group 3.
		/// </summary>
		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp3")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp3
		{
			get { return innerObj.MaxCoreMaskGrp3; }
			set {innerObj.MaxCoreMaskGrp3 = value; }
		}

		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp3HiPersisted")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp3HiPersisted
		{
			get { return innerObj.MaxCoreMaskGrp3HiPersisted; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.MaxCoreMaskGrp3HiPersisted = value; }
		}

		[NotMapped]
		[IsOptional]
		[DataMember(Name = "maxCoreMaskGrp3Hi")]
		[DefaultValue(-1)]
		public virtual
		int MaxCoreMaskGrp3Hi
		{
			get { return innerObj.MaxCoreMaskGrp3Hi; }
			set {innerObj.MaxCoreMaskGrp3Hi = value; }
		}

		[IsOptional]
		[DataMember(Name = "objectTimeLimitSec")]
		[DefaultValue(60)]
		public virtual
		int ObjectTimeLimitSec
		{
			get { return innerObj.ObjectTimeLimitSec; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ObjectTimeLimitSec = value; }
		}

		[IsOptional]
		[DataMember(Name = "exportTimeLimitSec")]
		[DefaultValue(-1)]
		public virtual
		int ExportTimeLimitSec
		{
			get { return innerObj.ExportTimeLimitSec; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ExportTimeLimitSec = value; }
		}

		[IsOptional]
		[DataMember(Name = "reloadTimeLimitSec")]
		[DefaultValue(-1)]
		public virtual
		int ReloadTimeLimitSec
		{
			get { return innerObj.ReloadTimeLimitSec; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ReloadTimeLimitSec = value; }
		}

		[IsOptional]
		[DataMember(Name = "createSearchIndexOnReloadEnabled")]
		[DefaultValue(true)]
		public virtual
		bool CreateSearchIndexOnReloadEnabled
		{
			get { return innerObj.CreateSearchIndexOnReloadEnabled; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CreateSearchIndexOnReloadEnabled = value; }
		}

		/// <summary>
		/// Free-form text capped at 32767 characters. It is compared with an ordinal,
		/// case-sensitive string.Equals, so values that differ only in letter case are unequal.
		/// </summary>
		[IsOptional]
		[MaxLength(32767)]
		[DataMember(Name = "customSettings")]
		[DefaultValue("")]
		public virtual
		string CustomSettings
		{
			get { return innerObj.CustomSettings; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.CustomSettings = value; }
		}

		/// <summary>
		/// A long rather than an int. Its hash folds the high and low halves together, as noted in
		/// GetHashCode.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "hyperCubeMemoryLimit")]
		[DefaultValue(0)]
		public virtual
		long HyperCubeMemoryLimit
		{
			get { return innerObj.HyperCubeMemoryLimit; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.HyperCubeMemoryLimit = value; }
		}

		[IsOptional]
		[DataMember(Name = "exportMemoryLimit")]
		[DefaultValue(-1)]
		public virtual
		long ExportMemoryLimit
		{
			get { return innerObj.ExportMemoryLimit; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ExportMemoryLimit = value; }
		}

		[IsOptional]
		[DataMember(Name = "reloadMemoryLimit")]
		[DefaultValue(-1)]
		public virtual
		long ReloadMemoryLimit
		{
			get { return innerObj.ReloadMemoryLimit; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.ReloadMemoryLimit = value; }
		}

		/// <summary>
		/// A plain int with no range check in this class; the constructor starts it at 4748.
		/// </summary>
		[IsOptional]
		[DataMember(Name = "qrsHttpNotificationPort")]
		[DefaultValue(4748)]
		public virtual
		int QrsHttpNotificationPort
		{
			get { return innerObj.QrsHttpNotificationPort; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.QrsHttpNotificationPort = value; }
		}

		/// <summary>
		/// Navigational, Required reference to the owning EngineService, the type named in
		/// RootObjectType on the class. It has no DataMember, so it is not serialized.
		/// GetScalarCopy always clears it, GetFullCopy shares the same object, and ToImmutable
		/// keeps only its ID.
		/// </summary>
		[Navigational]
		[Required]
		public virtual EngineService EngineService
		{
			get { return innerObj.EngineService; }
			set {
				if (innerObj == null) {
					innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
				}
				if (innerObj.Immutable) { innerObj = innerObj.ToMutable(); }
				innerObj.EngineService = value; }
		}

		/// <summary>
		/// Forwards the ID straight to the current innerObj. It has none of the null or unfreezing
		/// steps the property setters use.
		/// </summary>
		public void EngineServiceIdSetId(Guid id){
			innerObj.EngineServiceIdSetId(id);
		}

		/// <summary>
		/// Creates innerObj first, so every assignment below goes through a setter that already
		/// finds an inner object. This also lets the non-persisted core-mask setters, which do not
		/// create one, run here without a null reference.
		/// </summary>
		public EngineServiceSettings()
		{
			innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
			this.ID = default(Guid);
			// Both audit dates start at DateTimeUtilities.SQLMinValue rather than
			// default(DateTime), and ModifiedByUserName starts empty rather than null.
			this.CreatedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedDate = DateTimeUtilities.SQLMinValue;
			this.ModifiedByUserName = "";
			// A new array is built for each instance, so instances made by this constructor never
			// start out sharing one ports array.
			this.ListenerPorts = new int[]{4747};
			this.OverlayDocuments = true;
			this.AutosaveInterval = 30;
			this.DocumentTimeout = 28800;
			this.TableFilesDirectory = "";
			this.DocumentDirectory = @"C:\ProgramData\Garvovex\Sense\Apps\";
			this.GenericUndoBufferMaxSize = 100;
			this.QvLogEnabled = true;
			this.GlobalLogMinuteInterval = 5;
			this.AuditActivityLogVerbosity = AuditActivityLogVerbosityEnum.Basic;
			this.AuditSecurityLogVerbosity = AuditActivityLogVerbosityEnum.Basic;
			this.ServiceLogVerbosity = ServiceLogVerbosityEnum.Info;
			this.SystemLogVerbosity = ServiceLogVerbosityEnum.Info;
			this.PerformanceLogVerbosity = ServiceLogVerbosityEnum.Info;
			this.HttpTrafficLogVerbosity = ServiceLogVerbosityEnum.Off;
			this.ExternalServicesLogVerbosity = ServiceLogVerbosityEnum.Off;
			this.QixPerformanceLogVerbosity = ServiceLogVerbosityEnum.Off;
			this.AuditLogVerbosity = ServiceLogVerbosityEnum.Off;
			this.SessionLogVerbosity = ServiceLogVerbosityEnum.Info;
			this.TrafficLogVerbosity = ServiceLogVerbosityEnum.Off;
			this.SseLogVerbosity = ServiceLogVerbosityEnum.Info;
			this.AllowDataLineage = true;
			this.WorkingSetSizeLoPct = 70;
			this.WorkingSetSizeHiPct = 90;
			this.WorkingSetSizeMode = 2;
			this.CpuThrottlePercentage = 0D;
			this.StandardReload = true;
			// Both the Persisted and the non-persisted form of every core-mask value start at -1,
			// in pairs.
			this.MaxCoreMaskPersisted = -1;
			this.MaxCoreMask = -1;
			this.MaxCoreMaskHiPersisted = -1;
			this.MaxCoreMaskHi = -1;
			this.MaxCoreMaskGrp1Persisted = -1;
			this.MaxCoreMaskGrp1 = -1;
			this.MaxCoreMaskGrp1HiPersisted = -1;
			this.MaxCoreMaskGrp1Hi = -1;
			this.MaxCoreMaskGrp2Persisted = -1;
			this.MaxCoreMaskGrp2 = -1;
			this.MaxCoreMaskGrp2HiPersisted = -1;
			this.MaxCoreMaskGrp2Hi = -1;
			this.MaxCoreMaskGrp3Persisted = -1;
			this.MaxCoreMaskGrp3 = -1;
			this.MaxCoreMaskGrp3HiPersisted = -1;
			this.MaxCoreMaskGrp3Hi = -1;
			this.ObjectTimeLimitSec = 60;
			this.ExportTimeLimitSec = -1;
			this.ReloadTimeLimitSec = -1;
			this.CreateSearchIndexOnReloadEnabled = true;
			this.CustomSettings = "";
			this.HyperCubeMemoryLimit = 0L;
			this.ExportMemoryLimit = -1L;
			this.ReloadMemoryLimit = -1L;
			this.QrsHttpNotificationPort = 4748;
		}

		/// <summary>
		/// Runs this(false), which in turn runs the parameterless constructor, so all defaults are
		/// in place before Copy(repositoryObject, this) assigns from the given object. Values that
		/// Copy does not assign keep those defaults.
		/// </summary>
		public EngineServiceSettings(IRepositoryObject repositoryObject)
			: this(false)
		{
			Copy(repositoryObject, this);
		}

		/// <summary>
		/// Sets the defaults through this() and then calls Init(false). With the empty Init
		/// override in this class, the result matches the parameterless constructor whatever
		/// populateExtensively holds.
		/// </summary>
		public EngineServiceSettings(Boolean populateExtensively)
			: this()
		{
			this.Init(false);
		}

		/// <summary>
		/// Fills this instance in place by calling source.GetScalarCopy with target: this. A true
		/// includeRefsAndChildren maps to depth -1 for both refs and children, and false maps to 0.
		/// ID, dates and user name are overwritten only when includeStandardProperties is true, and
		/// this instance's EngineService always ends up null. A null source throws
		/// NullReferenceException at the call.
		/// </summary>
		public void CopyFrom(EngineServiceSettings source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties,
				includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, target: this);
		}

		/// <summary>
		/// Convenience overload that maps the flag to depths the same way as CopyFrom (true to -1,
		/// false to 0) and returns a new instance instead of filling this one.
		/// </summary>
		public EngineServiceSettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
		{
			return GetScalarCopy(includeStandardProperties,
				includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
		}

		/// <summary>
		/// Overload with explicit depths. It creates a new ModelInstanceCache for each call, so
		/// nothing is shared between separate copies.
		/// </summary>
		public EngineServiceSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
		{
			return GetScalarCopy(new ModelInstanceCache(),
				includeStandardProperties, refDepth, childDepth);
		}

		/// <summary>
		/// Copy routine behind the overloads above. With no target, a new default instance is
		/// filled, so with includeStandardProperties false the copy has ID Guid.Empty, SQLMinValue
		/// dates and an empty user name. With a target, those four values of the target stay as
		/// they were. Every assignment goes through the target's public setters.
		/// </summary>
		internal EngineServiceSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth,
			int childDepth, EngineServiceSettings target = null)
		{
			// When a target is given, it is returned itself, so the caller's object is changed and
			// no new instance is created.
			var result = target ?? new EngineServiceSettings();

			if (includeStandardProperties)
			{
				result.ID = this.ID;
				result.CreatedDate = this.CreatedDate;
				result.ModifiedDate = this.ModifiedDate;
				result.ModifiedByUserName = this.ModifiedByUserName;
			}

			// This guarded setter always runs before the first unguarded core-mask setter. A
			// frozen target therefore already has a mutable inner object when those unguarded
			// writes happen.
			result.ListenerPorts = this.ListenerPorts;
			result.OverlayDocuments = this.OverlayDocuments;
			result.AutosaveInterval = this.AutosaveInterval;
			result.DocumentTimeout = this.DocumentTimeout;
			result.TableFilesDirectory = this.TableFilesDirectory;
			result.DocumentDirectory = this.DocumentDirectory;
			result.GenericUndoBufferMaxSize = this.GenericUndoBufferMaxSize;
			result.QvLogEnabled = this.QvLogEnabled;
			result.GlobalLogMinuteInterval = this.GlobalLogMinuteInterval;
			result.AuditActivityLogVerbosity = this.AuditActivityLogVerbosity;
			result.AuditSecurityLogVerbosity = this.AuditSecurityLogVerbosity;
			result.ServiceLogVerbosity = this.ServiceLogVerbosity;
			result.SystemLogVerbosity = this.SystemLogVerbosity;
			result.PerformanceLogVerbosity = this.PerformanceLogVerbosity;
			result.HttpTrafficLogVerbosity = this.HttpTrafficLogVerbosity;
			result.ExternalServicesLogVerbosity = this.ExternalServicesLogVerbosity;
			result.QixPerformanceLogVerbosity = this.QixPerformanceLogVerbosity;
			result.AuditLogVerbosity = this.AuditLogVerbosity;
			result.SessionLogVerbosity = this.SessionLogVerbosity;
			result.TrafficLogVerbosity = this.TrafficLogVerbosity;
			result.SseLogVerbosity = this.SseLogVerbosity;
			result.AllowDataLineage = this.AllowDataLineage;
			result.WorkingSetSizeLoPct = this.WorkingSetSizeLoPct;
			result.WorkingSetSizeHiPct = this.WorkingSetSizeHiPct;
			result.WorkingSetSizeMode = this.WorkingSetSizeMode;
			result.CpuThrottlePercentage = this.CpuThrottlePercentage;
			result.StandardReload = this.StandardReload;
			result.MaxCoreMaskPersisted = this.MaxCoreMaskPersisted;
			result.MaxCoreMask = this.MaxCoreMask;
			result.MaxCoreMaskHiPersisted = this.MaxCoreMaskHiPersisted;
			result.MaxCoreMaskHi = this.MaxCoreMaskHi;
			result.MaxCoreMaskGrp1Persisted = this.MaxCoreMaskGrp1Persisted;
			result.MaxCoreMaskGrp1 = this.MaxCoreMaskGrp1;
			result.MaxCoreMaskGrp1HiPersisted = this.MaxCoreMaskGrp1HiPersisted;
			result.MaxCoreMaskGrp1Hi = this.MaxCoreMaskGrp1Hi;
			result.MaxCoreMaskGrp2Persisted = this.MaxCoreMaskGrp2Persisted;
			result.MaxCoreMaskGrp2 = this.MaxCoreMaskGrp2;
			result.MaxCoreMaskGrp2HiPersisted = this.MaxCoreMaskGrp2HiPersisted;
			result.MaxCoreMaskGrp2Hi = this.MaxCoreMaskGrp2Hi;
			result.MaxCoreMaskGrp3Persisted = this.MaxCoreMaskGrp3Persisted;
			result.MaxCoreMaskGrp3 = this.MaxCoreMaskGrp3;
			result.MaxCoreMaskGrp3HiPersisted = this.MaxCoreMaskGrp3HiPersisted;
			result.MaxCoreMaskGrp3Hi = this.MaxCoreMaskGrp3Hi;
			result.ObjectTimeLimitSec = this.ObjectTimeLimitSec;
			result.ExportTimeLimitSec = this.ExportTimeLimitSec;
			result.ReloadTimeLimitSec = this.ReloadTimeLimitSec;
			result.CreateSearchIndexOnReloadEnabled = this.CreateSearchIndexOnReloadEnabled;
			result.CustomSettings = this.CustomSettings;
			result.HyperCubeMemoryLimit = this.HyperCubeMemoryLimit;
			result.ExportMemoryLimit = this.ExportMemoryLimit;
			result.ReloadMemoryLimit = this.ReloadMemoryLimit;
			result.QrsHttpNotificationPort = this.QrsHttpNotificationPort;
			// The reference to the owning service is cleared whatever depths were passed, so a
			// scalar copy never points at an EngineService.
			result.EngineService = null;

			return result;
		}

		/// <summary>
		/// Builds a new instance with an object initializer: the parameterless constructor runs
		/// first, then every value is assigned from this. That includes the four standard
		/// properties and both forms of each core mask. Unlike GetScalarCopy, the EngineService
		/// object is shared rather than cleared. ListenerPortsString is not assigned, so it is
		/// whatever the new inner object holds.
		/// </summary>
		public EngineServiceSettings GetFullCopy()
		{
			return new EngineServiceSettings
			{
				ID = this.ID,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ModifiedByUserName = this.ModifiedByUserName,
				ListenerPorts = this.ListenerPorts,
				OverlayDocuments = this.OverlayDocuments,
				AutosaveInterval = this.AutosaveInterval,
				DocumentTimeout = this.DocumentTimeout,
				TableFilesDirectory = this.TableFilesDirectory,
				DocumentDirectory = this.DocumentDirectory,
				GenericUndoBufferMaxSize = this.GenericUndoBufferMaxSize,
				QvLogEnabled = this.QvLogEnabled,
				GlobalLogMinuteInterval = this.GlobalLogMinuteInterval,
				AuditActivityLogVerbosity = this.AuditActivityLogVerbosity,
				AuditSecurityLogVerbosity = this.AuditSecurityLogVerbosity,
				ServiceLogVerbosity = this.ServiceLogVerbosity,
				SystemLogVerbosity = this.SystemLogVerbosity,
				PerformanceLogVerbosity = this.PerformanceLogVerbosity,
				HttpTrafficLogVerbosity = this.HttpTrafficLogVerbosity,
				ExternalServicesLogVerbosity = this.ExternalServicesLogVerbosity,
				QixPerformanceLogVerbosity = this.QixPerformanceLogVerbosity,
				AuditLogVerbosity = this.AuditLogVerbosity,
				SessionLogVerbosity = this.SessionLogVerbosity,
				TrafficLogVerbosity = this.TrafficLogVerbosity,
				SseLogVerbosity = this.SseLogVerbosity,
				AllowDataLineage = this.AllowDataLineage,
				WorkingSetSizeLoPct = this.WorkingSetSizeLoPct,
				WorkingSetSizeHiPct = this.WorkingSetSizeHiPct,
				WorkingSetSizeMode = this.WorkingSetSizeMode,
				CpuThrottlePercentage = this.CpuThrottlePercentage,
				StandardReload = this.StandardReload,
				MaxCoreMaskPersisted = this.MaxCoreMaskPersisted,
				MaxCoreMask = this.MaxCoreMask,
				MaxCoreMaskHiPersisted = this.MaxCoreMaskHiPersisted,
				MaxCoreMaskHi = this.MaxCoreMaskHi,
				MaxCoreMaskGrp1Persisted = this.MaxCoreMaskGrp1Persisted,
				MaxCoreMaskGrp1 = this.MaxCoreMaskGrp1,
				MaxCoreMaskGrp1HiPersisted = this.MaxCoreMaskGrp1HiPersisted,
				MaxCoreMaskGrp1Hi = this.MaxCoreMaskGrp1Hi,
				MaxCoreMaskGrp2Persisted = this.MaxCoreMaskGrp2Persisted,
				MaxCoreMaskGrp2 = this.MaxCoreMaskGrp2,
				MaxCoreMaskGrp2HiPersisted = this.MaxCoreMaskGrp2HiPersisted,
				MaxCoreMaskGrp2Hi = this.MaxCoreMaskGrp2Hi,
				MaxCoreMaskGrp3Persisted = this.MaxCoreMaskGrp3Persisted,
				MaxCoreMaskGrp3 = this.MaxCoreMaskGrp3,
				MaxCoreMaskGrp3HiPersisted = this.MaxCoreMaskGrp3HiPersisted,
				MaxCoreMaskGrp3Hi = this.MaxCoreMaskGrp3Hi,
				ObjectTimeLimitSec = this.ObjectTimeLimitSec,
				ExportTimeLimitSec = this.ExportTimeLimitSec,
				ReloadTimeLimitSec = this.ReloadTimeLimitSec,
				CreateSearchIndexOnReloadEnabled = this.CreateSearchIndexOnReloadEnabled,
				CustomSettings = this.CustomSettings,
				HyperCubeMemoryLimit = this.HyperCubeMemoryLimit,
				ExportMemoryLimit = this.ExportMemoryLimit,
				ReloadMemoryLimit = this.ReloadMemoryLimit,
				QrsHttpNotificationPort = this.QrsHttpNotificationPort,
				EngineService = this.EngineService,

			};
		}

		/// <summary>
		/// Produces a frozen copy bound to a cache. When this instance is already frozen it returns
		/// this unchanged, and both arguments are then ignored. It throws the exception built by
		/// InMemoryMissingCacheObjectException when neither the cache argument nor this wrapper's
		/// own cache is set; a non-null argument takes precedence over the wrapper's own cache.
		/// </summary>
		public EngineServiceSettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
		{
			if (innerObj.Immutable) return this;
			if (cache == null && _cache == null) throw InMemoryMissingCacheObjectException("EngineServiceSettings");
			// The constructor of newObj fills a first inner object with defaults, which is then
			// thrown away for a new one. Values not copied below keep whatever a new inner object
			// starts with; these include the non-persisted core masks and ListenerPortsString.
			var newObj = new EngineServiceSettings();
			newObj.innerObj = new global::Repository.Domain.Model.InnerEngineServiceSettings();
			newObj.innerObj._cache = cache != null ? cache : _cache;
			// The four standard properties go through the public setters, which works only because
			// the new inner object is not frozen yet. Otherwise those setters would swap out the
			// inner object that now carries the cache. The remaining values are written straight
			// to innerObj.
			newObj.ID = this.ID;
			newObj.CreatedDate = this.CreatedDate;
			newObj.ModifiedDate = this.ModifiedDate;
			newObj.ModifiedByUserName = this.ModifiedByUserName;
			newObj.innerObj.ListenerPorts = this.ListenerPorts;
			newObj.innerObj.OverlayDocuments = this.OverlayDocuments;
			newObj.innerObj.AutosaveInterval = this.AutosaveInterval;
			newObj.innerObj.DocumentTimeout = this.DocumentTimeout;
			newObj.innerObj.TableFilesDirectory = this.TableFilesDirectory;
			newObj.innerObj.DocumentDirectory = this.DocumentDirectory;
			newObj.innerObj.GenericUndoBufferMaxSize = this.GenericUndoBufferMaxSize;
			newObj.innerObj.QvLogEnabled = this.QvLogEnabled;
			newObj.innerObj.GlobalLogMinuteInterval = this.GlobalLogMinuteInterval;
			newObj.innerObj.AuditActivityLogVerbosity = this.AuditActivityLogVerbosity;
			newObj.innerObj.AuditSecurityLogVerbosity = this.AuditSecurityLogVerbosity;
			newObj.innerObj.ServiceLogVerbosity = this.ServiceLogVerbosity;
			newObj.innerObj.SystemLogVerbosity = this.SystemLogVerbosity;
			newObj.innerObj.PerformanceLogVerbosity = this.PerformanceLogVerbosity;
			newObj.innerObj.HttpTrafficLogVerbosity = this.HttpTrafficLogVerbosity;
			newObj.innerObj.ExternalServicesLogVerbosity = this.ExternalServicesLogVerbosity;
			newObj.innerObj.QixPerformanceLogVerbosity = this.QixPerformanceLogVerbosity;
			newObj.innerObj.AuditLogVerbosity = this.AuditLogVerbosity;
			newObj.innerObj.SessionLogVerbosity = this.SessionLogVerbosity;
			newObj.innerObj.TrafficLogVerbosity = this.TrafficLogVerbosity;
			newObj.innerObj.SseLogVerbosity = this.SseLogVerbosity;
			newObj.innerObj.AllowDataLineage = this.AllowDataLineage;
			newObj.innerObj.WorkingSetSizeLoPct = this.WorkingSetSizeLoPct;
			newObj.innerObj.WorkingSetSizeHiPct = this.WorkingSetSizeHiPct;
			newObj.innerObj.WorkingSetSizeMode = this.WorkingSetSizeMode;
			newObj.innerObj.CpuThrottlePercentage = this.CpuThrottlePercentage;
			newObj.innerObj.StandardReload = this.StandardReload;
			newObj.innerObj.MaxCoreMaskPersisted = this.MaxCoreMaskPersisted;
			newObj.innerObj.MaxCoreMaskHiPersisted = this.MaxCoreMaskHiPersisted;
			newObj.innerObj.MaxCoreMaskGrp1Persisted = this.MaxCoreMaskGrp1Persisted;
			newObj.innerObj.MaxCoreMaskGrp1HiPersisted = this.MaxCoreMaskGrp1HiPersisted;
			newObj.innerObj.MaxCoreMaskGrp2Persisted = this.MaxCoreMaskGrp2Persisted;
			newObj.innerObj.MaxCoreMaskGrp2HiPersisted = this.MaxCoreMaskGrp2HiPersisted;
			newObj.innerObj.MaxCoreMaskGrp3Persisted = this.MaxCoreMaskGrp3Persisted;
			newObj.innerObj.MaxCoreMaskGrp3HiPersisted = this.MaxCoreMaskGrp3HiPersisted;
			newObj.innerObj.ObjectTimeLimitSec = this.ObjectTimeLimitSec;
			newObj.innerObj.ExportTimeLimitSec = this.ExportTimeLimitSec;
			newObj.innerObj.ReloadTimeLimitSec = this.ReloadTimeLimitSec;
			newObj.innerObj.CreateSearchIndexOnReloadEnabled = this.CreateSearchIndexOnReloadEnabled;
			newObj.innerObj.CustomSettings = this.CustomSettings;
			newObj.innerObj.HyperCubeMemoryLimit = this.HyperCubeMemoryLimit;
			newObj.innerObj.ExportMemoryLimit = this.ExportMemoryLimit;
			newObj.innerObj.ReloadMemoryLimit = this.ReloadMemoryLimit;
			newObj.innerObj.QrsHttpNotificationPort = this.QrsHttpNotificationPort;
			// Only the ID of the owning service is stored, not the object. When EngineService is
			// null, no ID is written.
			if(includeNavigational){
				if (!innerObj.Immutable){
					if(this.EngineService != null){
						newObj.innerObj.EngineServiceId = this.EngineService.ID;
					}
				}
				else
				{
					newObj.innerObj.EngineServiceId = innerObj.EngineServiceId;
				}
			}
			// The object is frozen only after every write. Setting the flag earlier would make the
			// standard-property setters above replace the inner object with its ToMutable()
			// result.
			newObj.innerObj.Immutable = true;
			return newObj;
		}

		/// <summary>
		/// Returns this when already mutable. Otherwise it returns a new wrapper over
		/// innerObj.ToMutable() and leaves this wrapper frozen. The new wrapper first runs the
		/// parameterless constructor, and the initializer then replaces that default inner object.
		/// </summary>
		public EngineServiceSettings ToMutable()
		{
			if(!innerObj.Immutable) return this;
			return new EngineServiceSettings{
				innerObj = innerObj.ToMutable()};
		}

		/// <summary>
		/// Returns a new wrapper that shares this wrapper's innerObj reference instead of copying
		/// values, so both read the same values and the same frozen flag. A guarded setter on
		/// either wrapper that meets a frozen shared object re-points only its own reference. A
		/// write through an unguarded setter or through EngineServiceIdSetId reaches the shared
		/// object and is seen by both wrappers.
		/// </summary>
		public EngineServiceSettings GetCopyFromCache()
		{
			return new EngineServiceSettings{
				innerObj = innerObj};
		}

		/// <summary>
		/// Copies only the EngineService reference. A null source is ignored, and any object that
		/// is not an EngineServiceSettings throws InvalidCastException at the cast. Assignment uses
		/// the guarded setter, so a frozen target gets a mutable inner object first.
		/// </summary>
		public void CopyNavigationalProperties(object source)
		{
			if (source == null) return;
			var typedSource = (EngineServiceSettings)source;
			this.EngineService = typedSource.EngineService;
		}

		/// <summary>
		/// Valid only on a frozen instance that is attached to a cache. It throws when innerObj is
		/// mutable or when _cache is null, and with both conditions met it returns without further
		/// work.
		/// </summary>
		public void SyncRelatedCache(SyncActionType syncActionType){
			if (!innerObj.Immutable)
				throw new Exception("Invalid operation. SyncRelatedCache for EngineServiceSettings is only for cached objects.");
			if(_cache == null)
				throw new Exception("Object not in cache.");
		}

		/// <summary>
		/// Does nothing for any arguments. GetRelatedObjectID, GetSingleReferenceID and
		/// SetSingleChildOrRef below are equally inert for this type.
		/// </summary>
		public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject){
		}

		/// <summary>
		/// Returns Guid.Empty for every property name, EngineService included. The owning service's
		/// ID is reachable only through the EngineService property or the ID that ToImmutable
		/// stores.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Returns a new empty list on every call, so a caller that adds to it does not affect any
		/// other caller.
		/// </summary>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		/// <summary>
		/// Get all the property values as string
		/// </summary>
		/// <returns></returns>
		public override IDictionary<string, string> GetPropertyValues()
		{
			// Each key may be added only once, since Dictionary.Add throws ArgumentException on a
			// duplicate; a new entry needs a name not used above. Dates use the custom pattern
			// yyyyMMddTHHmmss.ffffff, where T is a literal and six fractional digits are kept, so
			// texts with four-digit years sort in time order. Numbers and booleans use plain
			// ToString(), so booleans read True or False.
			var result = new Dictionary<string, string>();
			result.Add("ID", this.ID.ToString());
			result.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			result.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
			// A null string becomes an empty string here, so a null and an empty user name give
			// the same entry; the later string settings use the same rule.
			result.Add("ModifiedByUserName", this.ModifiedByUserName == null ? "" : this.ModifiedByUserName.ToString());
			// The ListenerPorts key takes ListenerPortsString, not the array, so the ListenerPorts
			// and ListenerPortsString entries always hold the same text.
			result.Add("ListenerPorts", this.ListenerPortsString == null ? "" : this.ListenerPortsString.ToString());
			result.Add("ListenerPortsString", this.ListenerPortsString == null ? "" : this.ListenerPortsString.ToString());
			result.Add("OverlayDocuments", this.OverlayDocuments.ToString());
			result.Add("AutosaveInterval", this.AutosaveInterval.ToString());
			result.Add("DocumentTimeout", this.DocumentTimeout.ToString());
			result.Add("TableFilesDirectory", this.TableFilesDirectory == null ? "" : this.TableFilesDirectory.ToString());
			result.Add("DocumentDirectory", this.DocumentDirectory == null ? "" : this.DocumentDirectory.ToString());
			result.Add("GenericUndoBufferMaxSize", this.GenericUndoBufferMaxSize.ToString());
			result.Add("QvLogEnabled", this.QvLogEnabled.ToString());
			result.Add("GlobalLogMinuteInterval", this.GlobalLogMinuteInterval.ToString());
			// The verbosity settings have no entries; the list goes from GlobalLogMinuteInterval
			// straight to AllowDataLineage.
			result.Add("AllowDataLineage", this.AllowDataLineage.ToString());
			result.Add("WorkingSetSizeLoPct", this.WorkingSetSizeLoPct.ToString());
			result.Add("WorkingSetSizeHiPct", this.WorkingSetSizeHiPct.ToString());
			result.Add("WorkingSetSizeMode", this.WorkingSetSizeMode.ToString());
			result.Add("CpuThrottlePercentage", this.CpuThrottlePercentage.ToString());
			result.Add("StandardReload", this.StandardReload.ToString());
			// Only the Persisted core-mask values appear. Their non-persisted counterparts and
			// EngineService have no entry.
			result.Add("MaxCoreMaskPersisted", this.MaxCoreMaskPersisted.ToString());
			result.Add("MaxCoreMaskHiPersisted", this.MaxCoreMaskHiPersisted.ToString());
			result.Add("MaxCoreMaskGrp1Persisted", this.MaxCoreMaskGrp1Persisted.ToString());
			result.Add("MaxCoreMaskGrp1HiPersisted", this.MaxCoreMaskGrp1HiPersisted.ToString());
			result.Add("MaxCoreMaskGrp2Persisted", this.MaxCoreMaskGrp2Persisted.ToString());
			result.Add("MaxCoreMaskGrp2HiPersisted", this.MaxCoreMaskGrp2HiPersisted.ToString());
			result.Add("MaxCoreMaskGrp3Persisted", this.MaxCoreMaskGrp3Persisted.ToString());
			result.Add("MaxCoreMaskGrp3HiPersisted", this.MaxCoreMaskGrp3HiPersisted.ToString());
			result.Add("ObjectTimeLimitSec", this.ObjectTimeLimitSec.ToString());
			result.Add("ExportTimeLimitSec", this.ExportTimeLimitSec.ToString());
			result.Add("ReloadTimeLimitSec", this.ReloadTimeLimitSec.ToString());
			result.Add("CreateSearchIndexOnReloadEnabled", this.CreateSearchIndexOnReloadEnabled.ToString());
			result.Add("CustomSettings", this.CustomSettings == null ? "" : this.CustomSettings.ToString());
			result.Add("HyperCubeMemoryLimit", this.HyperCubeMemoryLimit.ToString());
			result.Add("ExportMemoryLimit", this.ExportMemoryLimit.ToString());
			result.Add("ReloadMemoryLimit", this.ReloadMemoryLimit.ToString());
			result.Add("QrsHttpNotificationPort", this.QrsHttpNotificationPort.ToString());
			return result;
		}

		public override Guid GetSingleReferenceID(string referenceName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Empty override, so the constructor that takes populateExtensively adds nothing beyond
		/// the parameterless one for this class.
		/// </summary>
		public override void Init(bool initOptional)
		{
		}

		/// <summary>
		/// Compares by value after base.Equals succeeds; the as test makes null or any other type
		/// give false. ListenerPorts, ListenerPortsString and EngineService are not compared, and
		/// GetHashCode leaves out the same values, so equal objects still get equal hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as EngineServiceSettings;
			if (other == null) return false;
			if (!base.Equals(other))
				return false;
			if (!this.OverlayDocuments.Equals(other.OverlayDocuments))
				return false;
			if (!this.AutosaveInterval.Equals(other.AutosaveInterval))
				return false;
			if (!this.DocumentTimeout.Equals(other.DocumentTimeout))
				return false;
			// Null-aware string check: two nulls are equal, null against a value is not, and two
			// non-null strings are compared ordinally and case-sensitively.
			if (this.TableFilesDirectory == null ? other.TableFilesDirectory != null :
			   !this.TableFilesDirectory.Equals(other.TableFilesDirectory))
				return false;
			if (this.DocumentDirectory == null ? other.DocumentDirectory != null :
			   !this.DocumentDirectory.Equals(other.DocumentDirectory))
				return false;
			if (!this.GenericUndoBufferMaxSize.Equals(other.GenericUndoBufferMaxSize))
				return false;
			if (!this.QvLogEnabled.Equals(other.QvLogEnabled))
				return false;
			if (!this.GlobalLogMinuteInterval.Equals(other.GlobalLogMinuteInterval))
				return false;
			if (!this.AuditActivityLogVerbosity.Equals(other.AuditActivityLogVerbosity))
				return false;
			if (!this.AuditSecurityLogVerbosity.Equals(other.AuditSecurityLogVerbosity))
				return false;
			if (!this.ServiceLogVerbosity.Equals(other.ServiceLogVerbosity))
				return false;
			if (!this.SystemLogVerbosity.Equals(other.SystemLogVerbosity))
				return false;
			if (!this.PerformanceLogVerbosity.Equals(other.PerformanceLogVerbosity))
				return false;
			if (!this.HttpTrafficLogVerbosity.Equals(other.HttpTrafficLogVerbosity))
				return false;
			if (!this.ExternalServicesLogVerbosity.Equals(other.ExternalServicesLogVerbosity))
				return false;
			if (!this.QixPerformanceLogVerbosity.Equals(other.QixPerformanceLogVerbosity))
				return false;
			if (!this.AuditLogVerbosity.Equals(other.AuditLogVerbosity))
				return false;
			if (!this.SessionLogVerbosity.Equals(other.SessionLogVerbosity))
				return false;
			if (!this.TrafficLogVerbosity.Equals(other.TrafficLogVerbosity))
				return false;
			if (!this.SseLogVerbosity.Equals(other.SseLogVerbosity))
				return false;
			if (!this.AllowDataLineage.Equals(other.AllowDataLineage))
				return false;
			if (!this.WorkingSetSizeLoPct.Equals(other.WorkingSetSizeLoPct))
				return false;
			if (!this.WorkingSetSizeHiPct.Equals(other.WorkingSetSizeHiPct))
				return false;
			if (!this.WorkingSetSizeMode.Equals(other.WorkingSetSizeMode))
				return false;
			// double.Equals treats NaN as equal to NaN, unlike ==, so two NaN throttle values
			// count as equal here and still hash alike.
			if (!this.CpuThrottlePercentage.Equals(other.CpuThrottlePercentage))
				return false;
			if (!this.StandardReload.Equals(other.StandardReload))
				return false;
			if (!this.MaxCoreMaskPersisted.Equals(other.MaxCoreMaskPersisted))
				return false;
			if (!this.MaxCoreMask.Equals(other.MaxCoreMask))
				return false;
			if (!this.MaxCoreMaskHiPersisted.Equals(other.MaxCoreMaskHiPersisted))
				return false;
			if (!this.MaxCoreMaskHi.Equals(other.MaxCoreMaskHi))
				return false;
			if (!this.MaxCoreMaskGrp1Persisted.Equals(other.MaxCoreMaskGrp1Persisted))
				return false;
			if (!this.MaxCoreMaskGrp1.Equals(other.MaxCoreMaskGrp1))
				return false;
			if (!this.MaxCoreMaskGrp1HiPersisted.Equals(other.MaxCoreMaskGrp1HiPersisted))
				return false;
			if (!this.MaxCoreMaskGrp1Hi.Equals(other.MaxCoreMaskGrp1Hi))
				return false;
			if (!this.MaxCoreMaskGrp2Persisted.Equals(other.MaxCoreMaskGrp2Persisted))
				return false;
			if (!this.MaxCoreMaskGrp2.Equals(other.MaxCoreMaskGrp2))
				return false;
			if (!this.MaxCoreMaskGrp2HiPersisted.Equals(other.MaxCoreMaskGrp2HiPersisted))
				return false;
			if (!this.MaxCoreMaskGrp2Hi.Equals(other.MaxCoreMaskGrp2Hi))
				return false;
			if (!this.MaxCoreMaskGrp3Persisted.Equals(other.MaxCoreMaskGrp3Persisted))
				return false;
			if (!this.MaxCoreMaskGrp3.Equals(other.MaxCoreMaskGrp3))
				return false;
			if (!this.MaxCoreMaskGrp3HiPersisted.Equals(other.MaxCoreMaskGrp3HiPersisted))
				return false;
			if (!this.MaxCoreMaskGrp3Hi.Equals(other.MaxCoreMaskGrp3Hi))
				return false;
			if (!this.ObjectTimeLimitSec.Equals(other.ObjectTimeLimitSec))
				return false;
			if (!this.ExportTimeLimitSec.Equals(other.ExportTimeLimitSec))
				return false;
			if (!this.ReloadTimeLimitSec.Equals(other.ReloadTimeLimitSec))
				return false;
			if (!this.CreateSearchIndexOnReloadEnabled.Equals(other.CreateSearchIndexOnReloadEnabled))
				return false;
			if (this.CustomSettings == null ? other.CustomSettings != null :
			   !this.CustomSettings.Equals(other.CustomSettings))
				return false;
			if (!this.HyperCubeMemoryLimit.Equals(other.HyperCubeMemoryLimit))
				return false;
			if (!this.ExportMemoryLimit.Equals(other.ExportMemoryLimit))
				return false;
			if (!this.ReloadMemoryLimit.Equals(other.ReloadMemoryLimit))
				return false;
			if (!this.QrsHttpNotificationPort.Equals(other.QrsHttpNotificationPort))
				return false;

			return true;
		}

		/// <summary>
		/// Starts from the base hash and XORs in each compared value's hash multiplied by 397.
		/// Products that overflow wrap around unless the project turns on checked arithmetic. For
		/// example, OverlayDocuments true hashes to 1 and contributes 397, AutosaveInterval 30
		/// contributes 11910, and an int setting of -1 contributes -397. Because XOR does not
		/// depend on order and every term uses the same factor, reordering these lines leaves the
		/// result unchanged.
		/// </summary>
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			result = result ^ (OverlayDocuments.GetHashCode() * 397);
			result = result ^ (AutosaveInterval.GetHashCode() * 397);
			result = result ^ (DocumentTimeout.GetHashCode() * 397);
			// A null string contributes 0, consistent with Equals, where two nulls are equal.
			result = result ^ ((TableFilesDirectory != null ? TableFilesDirectory.GetHashCode() : 0) * 397);
			result = result ^ ((DocumentDirectory != null ? DocumentDirectory.GetHashCode() : 0) * 397);
			result = result ^ (GenericUndoBufferMaxSize.GetHashCode() * 397);
			result = result ^ (QvLogEnabled.GetHashCode() * 397);
			result = result ^ (GlobalLogMinuteInterval.GetHashCode() * 397);
			result = result ^ (AuditActivityLogVerbosity.GetHashCode() * 397);
			result = result ^ (AuditSecurityLogVerbosity.GetHashCode() * 397);
			result = result ^ (ServiceLogVerbosity.GetHashCode() * 397);
			result = result ^ (SystemLogVerbosity.GetHashCode() * 397);
			result = result ^ (PerformanceLogVerbosity.GetHashCode() * 397);
			result = result ^ (HttpTrafficLogVerbosity.GetHashCode() * 397);
			result = result ^ (ExternalServicesLogVerbosity.GetHashCode() * 397);
			result = result ^ (QixPerformanceLogVerbosity.GetHashCode() * 397);
			result = result ^ (AuditLogVerbosity.GetHashCode() * 397);
			result = result ^ (SessionLogVerbosity.GetHashCode() * 397);
			result = result ^ (TrafficLogVerbosity.GetHashCode() * 397);
			result = result ^ (SseLogVerbosity.GetHashCode() * 397);
			result = result ^ (AllowDataLineage.GetHashCode() * 397);
			result = result ^ (WorkingSetSizeLoPct.GetHashCode() * 397);
			result = result ^ (WorkingSetSizeHiPct.GetHashCode() * 397);
			result = result ^ (WorkingSetSizeMode.GetHashCode() * 397);
			result = result ^ (CpuThrottlePercentage.GetHashCode() * 397);
			result = result ^ (StandardReload.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskPersisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMask.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskHiPersisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskHi.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp1Persisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp1.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp1HiPersisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp1Hi.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp2Persisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp2.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp2HiPersisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp2Hi.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp3Persisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp3.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp3HiPersisted.GetHashCode() * 397);
			result = result ^ (MaxCoreMaskGrp3Hi.GetHashCode() * 397);
			result = result ^ (ObjectTimeLimitSec.GetHashCode() * 397);
			result = result ^ (ExportTimeLimitSec.GetHashCode() * 397);
			result = result ^ (ReloadTimeLimitSec.GetHashCode() * 397);
			result = result ^ (CreateSearchIndexOnReloadEnabled.GetHashCode() * 397);
			result = result ^ ((CustomSettings != null ? CustomSettings.GetHashCode() : 0) * 397);
			// long.GetHashCode XORs the high and low 32 bits, so the -1L defaults of the export
			// and reload memory limits and the 0L default here all contribute 0.
			result = result ^ (HyperCubeMemoryLimit.GetHashCode() * 397);
			result = result ^ (ExportMemoryLimit.GetHashCode() * 397);
			result = result ^ (ReloadMemoryLimit.GetHashCode() * 397);
			result = result ^ (QrsHttpNotificationPort.GetHashCode() * 397);
			return result;
		}

		/// <summary>
		/// Used to validate an object, typically used by the domain and repository layers
		/// </summary>
		/// <param name="validator">The validator instance to use to validate object</param>
		/// <param name="operation">Type of persistence operation (used during validation)</param>
		/// <param name="brokenRules">Output for broken rules</param>
		/// <returns>True if validation successful otherwise false</returns>
		public bool Validate(IValidator<EngineServiceSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
		{
			// Rejects a null validator with ArgumentNullException before delegating. The result
			// and the broken rules come entirely from validator.IsValid, which receives this
			// instance and the operation unchanged.
			if (validator == null)
			{
				throw new ArgumentNullException("validator");
			}

			return validator.IsValid(this, operation, out brokenRules);
		}

		/// <summary>
		/// These three overrides only forward to the base class and add no behavior of their own
		/// for these settings.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
		}

		public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
		{
			base.ModifyDate(modifyDate, modifyDateFlag);
		}

		public override void ModifyUserName(String modifiedByUserName)
		{
			base.ModifyUserName(modifiedByUserName);
		}

		/// <summary>
		/// Explicit interface implementation with an empty body. Through an IRebuildableEntity
		/// reference, any property name and value can be passed without changing this instance.
		/// </summary>
		void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
		{
		}
	}
}
