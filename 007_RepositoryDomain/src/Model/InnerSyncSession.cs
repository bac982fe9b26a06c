using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using Repository.Domain.Model;

using Garvovex.Sense.ExtendedFramework;






    

namespace Repository.Domain.Model
{
	/// <summary>
	/// Entity type SyncSession detailed information.
	/// </summary>
	public class InnerSyncSession : AbstractRepositoryRootObject
	{
		/// <summary>
		/// While true, every setter throws and ServerNodeConfiguration is read from _cache by id; a
		/// new instance starts editable.
		/// </summary>
		public bool Immutable = false;

		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public System.Guid _id;
		public System.DateTime _createdDate;
		public System.DateTime _modifiedDate;
		public string _modifiedByUserName;
		public System.Guid ServerNodeConfigurationId;
		public ServerNodeConfiguration _serverNodeConfiguration;
		public System.DateTime _startTime;
		public System.DateTime _endTime;
		public System.DateTime _syncThreshold;
		public SyncStateEnum _syncState;
		public int _syncedTransactions;
		public string _negotiationResult;
		public long _transactionLogPosition;
		public string _transactionLogFile;


		/// <summary>
		/// Readonly in mutable object. Required. Unique entity ID.
		/// </summary>
		public override System.Guid ID { 
			get {
				return _id;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "id"); 
				}
				_id = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity creation time.
		/// </summary>
		public override System.DateTime CreatedDate { 
			get {
				return _createdDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "createdDate"); 
				}
				_createdDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity last updated time.
		/// </summary>
		public override System.DateTime ModifiedDate { 
			get {
				return _modifiedDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "modifiedDate"); 
				}
				_modifiedDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the user that last modified the entity.
		/// </summary>
		public override string ModifiedByUserName { 
			get {
				return _modifiedByUserName;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "modifiedByUserName"); 
				}
				_modifiedByUserName = value;
			}
		}
		

		/// <summary>
		/// Sets the Id for the corresponding over object. If the ID differs from the currently set one, the property will be updated.
		/// </summary>
		public void ServerNodeConfigurationIdSetId(System.Guid id)
		{
			// Only the id changes; the resolved object on an immutable view follows it on its next
			// read.
			if(ServerNodeConfigurationId != id)
			{
				ServerNodeConfigurationId = id;
			}
		}
		
		/// <summary>
		/// Readonly in mutable object. Required. The Center that initiated the transaction.
		/// </summary>
		public virtual ServerNodeConfiguration ServerNodeConfiguration { 
			// Immutable views look the node configuration up by ServerNodeConfigurationId on every
			// read; mutable copies return the object held in _serverNodeConfiguration.
			get {
				if(Immutable)
				{
				   return _cache.Get<global::Repository.Domain.Model.ServerNodeConfiguration>(ServerNodeConfigurationId);
				}
				else
				{
				   return _serverNodeConfiguration;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "serverNodeConfiguration"); 
				}
				_serverNodeConfiguration = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The start time of the synchronization session.
		/// </summary>
		public virtual System.DateTime StartTime { 
			get {
				return _startTime;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "startTime"); 
				}
				_startTime = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The end time of the synchronization session.
		/// </summary>
		public virtual System.DateTime EndTime { 
			get {
				return _endTime;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "endTime"); 
				}
				_endTime = value;
			}
		}
		

		/// <summary>
		///  The repository changes starting from this date for the previous successful transaction are synchronized with this Center.Readonly in mutable object.
		/// </summary>
		public virtual System.DateTime SyncThreshold { 
			get {
				return _syncThreshold;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "syncThreshold"); 
				}
				_syncThreshold = value;
			}
		}
		

		/// <summary>
		/// The state of the transaction. Readonly in mutable object.
		/// </summary>
		public virtual SyncStateEnum SyncState { 
			get {
				return _syncState;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "syncState"); 
				}
				_syncState = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The number of synchronized transactions. N/A when sync shripping.
		/// </summary>
		public virtual int SyncedTransactions { 
			get {
				return _syncedTransactions;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "syncedTransactions"); 
				}
				_syncedTransactions = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The result of the negotiation.
		/// </summary>
		public virtual string NegotiationResult { 
			get {
				return _negotiationResult;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "negotiationResult"); 
				}
				_negotiationResult = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The position of the transaction log from which local transactions are synchronized to the Center.
		/// </summary>
		public virtual long TransactionLogPosition { 
			get {
				return _transactionLogPosition;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "transactionLogPosition"); 
				}
				_transactionLogPosition = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The transaction log file name from which local transactions are synchronized to the Center.
		/// </summary>
		public virtual string TransactionLogFile { 
			get {
				return _transactionLogFile;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SyncSession", "transactionLogFile"); 
				}
				_transactionLogFile = value;
			}
		}
		
		/// <summary>
		/// All three times start at DateTimeUtilities.SQLMinValue rather than DateTime.MinValue;
		/// counters and log position start at zero and the state at the enum default.
		/// </summary>
		public InnerSyncSession()
		{
			// Init properties
			_id = new System.Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_startTime = DateTimeUtilities.SQLMinValue;
			_endTime = DateTimeUtilities.SQLMinValue;
			_syncThreshold = DateTimeUtilities.SQLMinValue;
			_negotiationResult = "";
			_transactionLogFile = "";

		}
		/// <summary>
		/// Creates a mutable copy of the current object.
		/// </summary>
		public InnerSyncSession ToMutable()
		{
			// An editable object is returned itself, not copied.
			if(!Immutable)
			{
				return this;
			}
		
			InnerSyncSession newEntity = new InnerSyncSession();
			// The copy shares the cache so its linked configuration can still be resolved.
			newEntity._cache = _cache;
			newEntity.ID = this.ID;
			newEntity.CreatedDate = this.CreatedDate;
			newEntity.ModifiedDate = this.ModifiedDate;
			newEntity.ModifiedByUserName = this.ModifiedByUserName;
			//If serverNodeConfiguration references a well known ID then it should not be converted to mutable
			if(this.ServerNodeConfigurationId != Guid.Empty)
			{
				newEntity.ServerNodeConfiguration = this.ServerNodeConfiguration==null ? null : this.ServerNodeConfiguration.ToMutable();  
			}
			newEntity.StartTime = this.StartTime;
			newEntity.EndTime = this.EndTime;
			newEntity.SyncThreshold = this.SyncThreshold;
			newEntity.SyncState = this.SyncState;
			newEntity.SyncedTransactions = this.SyncedTransactions;
			newEntity.NegotiationResult = this.NegotiationResult;
			newEntity.TransactionLogPosition = this.TransactionLogPosition;
			newEntity.TransactionLogFile = this.TransactionLogFile;
			// Privileges is shared by reference with the source.
			newEntity.Privileges = this.Privileges;

			// Must come after the assignments above, which would throw on an immutable target.
			newEntity.Immutable = false;		
			return newEntity;
		}

		/// <summary>
		/// This entity exposes no related ids; every property name gives Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}
		public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		#region Helper methods for collections

		#endregion

		

		#region Helper methods for references

		#endregion

	}
}
