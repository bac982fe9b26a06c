/*
 * Represents one request record as public backing fields behind properties that can be frozen.
 * While the public Immutable flag is true, every property setter throws the exception built by the
 * inherited InMemorySetException. The four navigation getters (Owner, Link, GeneratedApp,
 * EngineGroup) then ignore their stored objects and fetch the related entity from _cache by the
 * matching Id field. ToMutable is the route back to an editable object: it copies a frozen
 * instance field by field and converts each related entity with its own ToMutable. The class only
 * reads Immutable and _cache, so whoever freezes an instance must set both first.
 */
using System;
using System.Collections.Generic;

using Garvovex.Sense.ExtendedFramework;


using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    /// <summary>
    /// The ID, date and user-name overrides and the two related-object queries at the end fill in
    /// members of AbstractRepositoryRootObject. Privileges, which ToMutable copies, is inherited as
    /// well.
    /// </summary>
    public class InnerOdagRequest : AbstractRepositoryRootObject
    {
        
        /// <summary>
        /// Defaults to false, so a newly constructed instance is editable. It is a plain public
        /// field with no guard of its own. The SetId methods and the public Id fields do not
        /// consult it, so ids stay writable on a frozen instance.
        /// </summary>
        public bool Immutable;

        
        /// <summary>
        /// Read only when Immutable is true, by the navigation getters. Nothing in this class
        /// assigns it except ToMutable, which hands the source's reference to the copy. A frozen
        /// instance whose _cache is null throws NullReferenceException on its first related-entity
        /// read.
        /// </summary>
        public ICachedEntity _cache;

        /// <summary>
        /// All backing fields are public. Writing a field directly skips the Immutable check in its
        /// setter, so only writes made through the properties are refused on a frozen instance.
        /// </summary>
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// OwnerId is the key the Owner getter uses while frozen, and _owner is what it returns
        /// while editable. The two are stored separately and no code here keeps them in step, so an
        /// editable instance can hold an _owner that does not match OwnerId. LinkId, GeneratedAppId
        /// and EngineGroupId pair with their objects the same way.
        /// </summary>
        public System.Guid OwnerId;
        public User _owner;
        public string _createdByAnonymousUser;
        public System.Guid LinkId;
        public OdagLink _link;
        public string _selectionAppId;
        public string _selectionAppOrigName;
        public string _sheetname;
        public string _clientContextHandle;
        public string _targetSheet;
        public string _generatedAppOrigName;
        public System.Guid GeneratedAppId;
        public App _generatedApp;
        public System.Guid EngineGroupId;
        public OdagEngineGroup _engineGroup;
        /// <summary>
        /// Unlike the Guid ids above, the parent request is held as a plain string with no
        /// navigation property, SetId helper or cache lookup.
        /// </summary>
        public string _parentRequestId;
        public OdagRequestKindEnum _odagRequestKind;
        public OdagRequestStateEnum _odagRequestState;
        public string _engine;
        public System.DateTime _startedAt;
        public System.DateTime _finishedAt;
        public OdagRequestLoadStatusEnum _odagRequestLoadStatus;
        public int _timeToLive;
        public System.DateTime _purgeAfter;
        public string _curRowEstExpr;
        /// <summary>
        /// The two bounds and _actualRowEst are not set in the constructor, so they keep the int
        /// default 0 until assigned. No code here checks that the low bound stays at or below the
        /// high bound.
        /// </summary>
        public int _curRowEstLowBound;
        public int _curRowEstHighBound;
        public int _actualRowEst;
        public string _bindingState;
        /// <summary>
        /// Each state string has a long hash beside it. The pair is set independently: nothing in
        /// this class computes the hash from the string or checks that the two agree.
        /// </summary>
        public long _bindingStateHash;
        public string _selectionState;
        public long _selectionStateHash;
        public string _messages;

        
        /// <summary>
        /// Every property below follows this shape. The getter returns the field whether frozen or
        /// not. The setter throws before writing when frozen, so a refused set leaves the old value
        /// untouched.
        /// </summary>
        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    // InMemorySetException returns an exception object, which is then thrown here.
                    // Its arguments are the type label and the lower-case field name of the
                    // blocked property.
                    throw InMemorySetException("OdagRequest", "id");
                }
                this._id = value;
            }
        }

        
        public override System.DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "createdDate");
                }
                this._createdDate = value;
            }
        }

        
        public override System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "modifiedDate");
                }
                this._modifiedDate = value;
            }
        }

        
        public override string ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }

        
        /// <summary>
        /// Writes only when the id differs, which leaves the same end state as a plain assignment.
        /// It does not look at Immutable, so on a frozen instance it succeeds and changes which
        /// User the Owner getter fetches next.
        /// </summary>
        public void OwnerIdSetId(System.Guid id)
        {
            if ((this.OwnerId != id))
            {
                this.OwnerId = id;
            }
        }

        
        public virtual User Owner
        {
            get
            {
                // Frozen: looks the User up in _cache by OwnerId on every read and never touches
                // _owner. Editable: returns _owner, which may be null regardless of OwnerId.
                // Example: after OwnerIdSetId(x) on a frozen instance, the next read returns
                // whatever the cache holds for x.
                if ((this.Immutable == true))
                {
                    return this._cache.Get<User>(this.OwnerId);
                }
                return this._owner;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    // Only the object field is written and OwnerId is left as it was. Setting
                    // Owner on an editable instance therefore does not change what a frozen read
                    // would fetch.
                    throw InMemorySetException("OdagRequest", "owner");
                }
                this._owner = value;
            }
        }

        
        public virtual string CreatedByAnonymousUser
        {
            get
            {
                return this._createdByAnonymousUser;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "createdByAnonymousUser");
                }
                this._createdByAnonymousUser = value;
            }
        }

        
        /// <summary>
        /// Same compare-then-assign as OwnerIdSetId, also unguarded by Immutable; it redirects the
        /// frozen Link lookup.
        /// </summary>
        public void LinkIdSetId(System.Guid id)
        {
            if ((this.LinkId != id))
            {
                this.LinkId = id;
            }
        }

        
        public virtual OdagLink Link
        {
            get
            {
                if ((this.Immutable == true))
                {
                    // Keyed by LinkId. What Get returns for an id the cache does not hold depends
                    // on the cache, and the getter passes that result through unchanged.
                    return this._cache.Get<OdagLink>(this.LinkId);
                }
                return this._link;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "link");
                }
                this._link = value;
            }
        }

        
        public virtual string SelectionAppId
        {
            get
            {
                return this._selectionAppId;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "selectionAppId");
                }
                this._selectionAppId = value;
            }
        }

        
        public virtual string SelectionAppOrigName
        {
            get
            {
                return this._selectionAppOrigName;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "selectionAppOrigName");
                }
                this._selectionAppOrigName = value;
            }
        }

        
        public virtual string Sheetname
        {
            get
            {
                return this._sheetname;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "sheetname");
                }
                this._sheetname = value;
            }
        }

        
        public virtual string ClientContextHandle
        {
            get
            {
                return this._clientContextHandle;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "clientContextHandle");
                }
                this._clientContextHandle = value;
            }
        }

        
        public virtual string TargetSheet
        {
            get
            {
                return this._targetSheet;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "targetSheet");
                }
                this._targetSheet = value;
            }
        }

        
        public virtual string GeneratedAppOrigName
        {
            get
            {
                return this._generatedAppOrigName;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "generatedAppOrigName");
                }
                this._generatedAppOrigName = value;
            }
        }

        
        public void GeneratedAppIdSetId(System.Guid id)
        {
            if ((this.GeneratedAppId != id))
            {
                this.GeneratedAppId = id;
            }
        }

        
        public virtual App GeneratedApp
        {
            get
            {
                if ((this.Immutable == true))
                {
                    // Same frozen lookup as Owner, keyed by GeneratedAppId and typed as App.
                    return this._cache.Get<App>(this.GeneratedAppId);
                }
                return this._generatedApp;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "generatedApp");
                }
                this._generatedApp = value;
            }
        }

        
        public void EngineGroupIdSetId(System.Guid id)
        {
            if ((this.EngineGroupId != id))
            {
                this.EngineGroupId = id;
            }
        }

        
        public virtual OdagEngineGroup EngineGroup
        {
            get
            {
                if ((this.Immutable == true))
                {
                    // Keyed by EngineGroupId; OdagEngineGroup entries come from the same _cache as
                    // the other three lookups.
                    return this._cache.Get<OdagEngineGroup>(this.EngineGroupId);
                }
                return this._engineGroup;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "engineGroup");
                }
                this._engineGroup = value;
            }
        }

        
        public virtual string ParentRequestId
        {
            get
            {
                return this._parentRequestId;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "parentRequestId");
                }
                this._parentRequestId = value;
            }
        }

        
        public virtual OdagRequestKindEnum OdagRequestKind
        {
            get
            {
                return this._odagRequestKind;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "odagRequestKind");
                }
                this._odagRequestKind = value;
            }
        }

        
        public virtual OdagRequestStateEnum OdagRequestState
        {
            get
            {
                return this._odagRequestState;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "odagRequestState");
                }
                this._odagRequestState = value;
            }
        }

        
        public virtual string Engine
        {
            get
            {
                return this._engine;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "engine");
                }
                this._engine = value;
            }
        }

        
        /// <summary>
        /// StartedAt and FinishedAt are independent fields. Nothing orders them, and both read
        /// DateTimeUtilities.SQLMinValue until assigned.
        /// </summary>
        public virtual System.DateTime StartedAt
        {
            get
            {
                return this._startedAt;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "startedAt");
                }
                this._startedAt = value;
            }
        }

        
        public virtual System.DateTime FinishedAt
        {
            get
            {
                return this._finishedAt;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "finishedAt");
                }
                this._finishedAt = value;
            }
        }

        
        public virtual OdagRequestLoadStatusEnum OdagRequestLoadStatus
        {
            get
            {
                return this._odagRequestLoadStatus;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "odagRequestLoadStatus");
                }
                this._odagRequestLoadStatus = value;
            }
        }

        
        /// <summary>
        /// TimeToLive and PurgeAfter are stored separately, and setting one never recomputes the
        /// other. TimeToLive starts at 0 and PurgeAfter at DateTimeUtilities.SQLMinValue.
        /// </summary>
        public virtual int TimeToLive
        {
            get
            {
                return this._timeToLive;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "timeToLive");
                }
                this._timeToLive = value;
            }
        }

        
        public virtual System.DateTime PurgeAfter
        {
            get
            {
                return this._purgeAfter;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "purgeAfter");
                }
                this._purgeAfter = value;
            }
        }

        
        public virtual string CurRowEstExpr
        {
            get
            {
                return this._curRowEstExpr;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "curRowEstExpr");
                }
                this._curRowEstExpr = value;
            }
        }

        
        public virtual int CurRowEstLowBound
        {
            get
            {
                return this._curRowEstLowBound;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "curRowEstLowBound");
                }
                this._curRowEstLowBound = value;
            }
        }

        
        public virtual int CurRowEstHighBound
        {
            get
            {
                return this._curRowEstHighBound;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "curRowEstHighBound");
                }
                this._curRowEstHighBound = value;
            }
        }

        
        public virtual int ActualRowEst
        {
            get
            {
                return this._actualRowEst;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "actualRowEst");
                }
                this._actualRowEst = value;
            }
        }

        
        public virtual string BindingState
        {
            get
            {
                return this._bindingState;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "bindingState");
                }
                this._bindingState = value;
            }
        }

        
        public virtual long BindingStateHash
        {
            get
            {
                return this._bindingStateHash;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "bindingStateHash");
                }
                this._bindingStateHash = value;
            }
        }

        
        public virtual string SelectionState
        {
            get
            {
                return this._selectionState;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "selectionState");
                }
                this._selectionState = value;
            }
        }

        
        public virtual long SelectionStateHash
        {
            get
            {
                return this._selectionStateHash;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "selectionStateHash");
                }
                this._selectionStateHash = value;
            }
        }

        
        /// <summary>
        /// Messages is one string replaced as a whole on each set; it starts non-null from the
        /// constructor.
        /// </summary>
        public virtual string Messages
        {
            get
            {
                return this._messages;
            }
            set
            {
                if ((this.Immutable == true))
                {
                    throw InMemorySetException("OdagRequest", "messages");
                }
                this._messages = value;
            }
        }

        
        /// <summary>
        /// Sets every string to a non-null starting value and every date to
        /// DateTimeUtilities.SQLMinValue in place of the DateTime default. Id fields, navigation
        /// objects, _cache and the int estimate fields keep language defaults. Immutable stays
        /// false, so the new instance is editable and holds no related entities.
        /// </summary>
        public InnerOdagRequest()
        {
            this._id = new System.Guid();
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._createdByAnonymousUser = "";
            this._selectionAppId = "";
            this._selectionAppOrigName = "";
            this._sheetname = "";
            this._clientContextHandle = "";
            this._targetSheet = "";
            this._generatedAppOrigName = "";
            this._parentRequestId = "";
            this._odagRequestKind = OdagRequestKindEnum.single;
            this._odagRequestState = OdagRequestStateEnum.validating;
            this._engine = "";
            this._startedAt = DateTimeUtilities.SQLMinValue;
            this._finishedAt = DateTimeUtilities.SQLMinValue;
            this._odagRequestLoadStatus = OdagRequestLoadStatusEnum.pending;
            this._timeToLive = 0;
            this._purgeAfter = DateTimeUtilities.SQLMinValue;
            this._curRowEstExpr = "";
            this._bindingState = "";
            this._selectionState = "";
            this._messages = "";
        }

        
        /// <summary>
        /// Returns this itself when already editable, so the caller gets the same instance, not a
        /// copy, and later edits change the original. Only a frozen instance is copied.
        /// </summary>
        public InnerOdagRequest ToMutable()
        {
            if ((Immutable == false))
            {
                return this;
            }
            // The fresh instance is editable from construction, which is why the setters below can
            // run on it without throwing.
            InnerOdagRequest retval = new InnerOdagRequest();

            // The copy shares the source's cache reference, so if it is frozen again its
            // navigation getters resolve against the same lookup.
            retval._cache = this._cache;

            // Scalars go through the public getters and setters. On the frozen source these
            // getters just return fields, so the order of the copies does not matter.
            retval.ID = this.ID;
            retval.CreatedDate = this.CreatedDate;
            retval.ModifiedDate = this.ModifiedDate;
            retval.ModifiedByUserName = this.ModifiedByUserName;
            // A related entity is copied only when its Id differs from Guid.Empty; otherwise the
            // copy's navigation field stays null. When it is copied, the frozen getter fetches it
            // from _cache, and ?. turns a null lookup into null instead of calling ToMutable on
            // it. The converted object goes into the copy's navigation field, and the copy's
            // OwnerId is not assigned here.
            if ((OwnerId != System.Guid.Empty))
            {
                User tmpOwner = this.Owner;
                retval.Owner = tmpOwner?.ToMutable();
            }
            retval.CreatedByAnonymousUser = this.CreatedByAnonymousUser;
            // Same Id-gated, null-tolerant conversion for Link, again leaving the copy's LinkId
            // unassigned.
            if ((LinkId != System.Guid.Empty))
            {
                OdagLink tmpLink = this.Link;
                retval.Link = tmpLink?.ToMutable();
            }
            retval.SelectionAppId = this.SelectionAppId;
            retval.SelectionAppOrigName = this.SelectionAppOrigName;
            retval.Sheetname = this.Sheetname;
            retval.ClientContextHandle = this.ClientContextHandle;
            retval.TargetSheet = this.TargetSheet;
            retval.GeneratedAppOrigName = this.GeneratedAppOrigName;
            // GeneratedApp and, below, EngineGroup repeat that pattern with their own Id fields.
            if ((GeneratedAppId != System.Guid.Empty))
            {
                App tmpGeneratedApp = this.GeneratedApp;
                retval.GeneratedApp = tmpGeneratedApp?.ToMutable();
            }
            if ((EngineGroupId != System.Guid.Empty))
            {
                OdagEngineGroup tmpEngineGroup = this.EngineGroup;
                retval.EngineGroup = tmpEngineGroup?.ToMutable();
            }
            retval.ParentRequestId = this.ParentRequestId;
            retval.OdagRequestKind = this.OdagRequestKind;
            retval.OdagRequestState = this.OdagRequestState;
            retval.Engine = this.Engine;
            retval.StartedAt = this.StartedAt;
            retval.FinishedAt = this.FinishedAt;
            retval.OdagRequestLoadStatus = this.OdagRequestLoadStatus;
            retval.TimeToLive = this.TimeToLive;
            retval.PurgeAfter = this.PurgeAfter;
            retval.CurRowEstExpr = this.CurRowEstExpr;
            retval.CurRowEstLowBound = this.CurRowEstLowBound;
            retval.CurRowEstHighBound = this.CurRowEstHighBound;
            retval.ActualRowEst = this.ActualRowEst;
            retval.BindingState = this.BindingState;
            retval.BindingStateHash = this.BindingStateHash;
            retval.SelectionState = this.SelectionState;
            retval.SelectionStateHash = this.SelectionStateHash;
            retval.Messages = this.Messages;
            // Privileges is the inherited member, assigned from the source as is.
            retval.Privileges = this.Privileges;

            // Already false since construction; the assignment only states the copy's editable
            // mode before it is returned.
            retval.Immutable = false;

            return retval;
        }

        /// <summary>
        /// Returns Guid.Empty for every property name and ignores the argument, so no related
        /// object id is reported through this query.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a fresh empty list on every call, so a caller that adds to it affects no later
        /// call; no security-related entities are reported.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
