/*
 * Models a composite event: a name, an enabled flag, an event type, a list of rule children, and
 * single links to a time constraint, an operational record and three kinds of task. Each single
 * link has two stores: an id field, read when Immutable is true (the getter then asks _cache for
 * the object), and an object field, used while mutable. Setters, including the link setters, throw
 * through InMemorySetException once the event is frozen, whereas the IdSetId helpers and the
 * CompositeRulesIds add/delete helpers ignore the flag. ToMutable walks every link and the rule
 * list to build a fully editable copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Repository.Domain.Model
{
    public class InnerCompositeEvent : AbstractRepositoryRootObject
    {
        #region Immutable
        /// <summary>
        /// Read by every setter and link getter on each call; it defaults to false, so a new event
        /// accepts writes.
        /// </summary>
        public bool Immutable;
        #endregion

        #region Private Attributes
        #region Internal Attributes
        /// <summary>
        /// Resolves every link and rule while the event is frozen; ToMutable gives the copy the
        /// same reference.
        /// </summary>
        public Interfaces.ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        /// <summary>
        /// Each link below comes as an id/object pair: the id serves immutable reads, the object
        /// serves mutable reads and writes.
        /// </summary>
        public Guid TimeConstraintId;
        public CompositeEventTimeConstraint _timeConstraint;
        /// <summary>
        /// Rule ids, locked by the add/delete helpers and by the immutable CompositeRules read; the
        /// constructor does not assign it, and lock on null throws ArgumentNullException, so it
        /// must be set before those members run.
        /// </summary>
        public IList<Guid> CompositeRulesIds; //<Composition> 
        /// <summary>
        /// Mutable rule list; the constructor creates it empty so ToMutable can append copies.
        /// </summary>
        public List<CompositeEventRule> _compositeRules;
        public Guid OperationalId;
        public CompositeEventOperational _operational;
        public System.String _name;
        /// <summary>
        /// Set to true by the constructor, so a new event counts as enabled until a caller sets it
        /// otherwise.
        /// </summary>
        public Boolean _enabled;
        public EventTypeEnum _eventType;
        /// <summary>
        /// The three task links (reload, user sync, external program) follow the same id/object
        /// pattern, and ToMutable copies any of them whose id is set.
        /// </summary>
        public Guid ReloadTaskId;
        public ReloadTask _reloadTask;
        public Guid UserSyncTaskId;
        public UserSyncTask _userSyncTask;
        public Guid ExternalProgramTaskId;
        public ExternalProgramTask _externalProgramTask;

        #endregion
        #endregion

        #region Public Accessors
        #region ID Accessors
        public override Guid ID
        {
            get
            {
                return this._id;
            }
            // Shared setter guard: write while mutable, otherwise throw the exception that
            // InMemorySetException builds from the entity and field names.
            set
            {
                if (!Immutable)
                {
                    this._id = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "id");
            }
        }
        #endregion
        #region CreatedDate Accessors
        public override DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (!Immutable)
                {
                    this._createdDate = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "createdDate");
            }
        }
        #endregion
        #region ModifiedDate Accessors
        public override DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (!Immutable)
                {
                    this._modifiedDate = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "modifiedDate");
            }
        }
        #endregion
        #region ModifiedByUserName Accessors
        public override System.String ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (!Immutable)
                {
                    this._modifiedByUserName = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "modifiedByUserName");
            }
        }
        #endregion
        #region TimeConstraint Accessors
        /// <summary>
        /// Assigns only when the id differs and does not check Immutable, so the link used by a
        /// frozen event's getter can still be redirected.
        /// </summary>
        public void TimeConstraintIdSetId(Guid id)
        {
            if (this.TimeConstraintId != id)
            {
                this.TimeConstraintId = id;
            }
        }
        public virtual CompositeEventTimeConstraint TimeConstraint
        {
            get
            {
                // A frozen event reads the constraint from the cache on every access, using the id
                // rather than _timeConstraint.
                if (Immutable)
                {
                    return _cache.Get<CompositeEventTimeConstraint>(this.TimeConstraintId);
                }
                else
                {
                    return this._timeConstraint;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._timeConstraint = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "timeConstraint");
                }
            }
        }
        #endregion
        #region compositeRules Accessors
        /// <summary>
        /// Contains and Add share one lock, so the same id cannot be added twice, even by
        /// concurrent callers.
        /// </summary>
        public void CompositeRulesIdsAddId(Guid id)
        {
            lock (this.CompositeRulesIds)
            {
                if (!CompositeRulesIds.Contains(id))
                {
                    this.CompositeRulesIds.Add(id);
                }
            }
        }

        /// <summary>
        /// A missing id is ignored; otherwise the single matching entry left by the add helper is
        /// removed.
        /// </summary>
        public void CompositeRulesIdsDeleteId(Guid id)
        {
            lock (this.CompositeRulesIds)
            {
                if (CompositeRulesIds.Contains(id))
                {
                    this.CompositeRulesIds.Remove(id);
                  
                }
            }
        }
        public virtual List<CompositeEventRule> CompositeRules
        {
            get
            {
                // The rule list of a frozen event is rebuilt from the cache on each read, under
                // the lock that the id helpers also take.
                if (Immutable)
                {
                    lock (this.CompositeRulesIds)
                    {

                        return _cache.Get<CompositeEventRule>(CompositeRulesIds);
                    }
                }
                else
                {
                    return this._compositeRules;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._compositeRules = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "compositeRules");
                }
            }
        }
        #endregion
        #region Operational Accessors
        /// <summary>
        /// Changes the operational link id without checking Immutable and skips the write when the
        /// value is the same.
        /// </summary>
        public void OperationalIdSetId(Guid id)
        {
            if (this.OperationalId != id)
            {
                this.OperationalId = id;
            }
        }
        public virtual CompositeEventOperational Operational
        {
            get
            {
                if (Immutable)
                {
                    // Operational object comes from the cache on each read while frozen.
                    return _cache.Get<CompositeEventOperational>(this.OperationalId);
                }
                else
                {
                    return this._operational;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._operational = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "operational");
                }
            }
        }
        #endregion
        #region Name Accessors
        public virtual System.String Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (!Immutable)
                {
                    this._name = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "name");
            }
        }
        #endregion
        #region Enabled Accessors
        public virtual Boolean Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                if (!Immutable)
                {
                    this._enabled = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "enabled");
            }
        }
        #endregion
        #region EventType Accessors
        public virtual EventTypeEnum EventType
        {
            get
            {
                return this._eventType;
            }
            set
            {
                if (!Immutable)
                {
                    this._eventType = value;
                }
                else
                    throw InMemorySetException("CompositeEvent", "eventType");
            }
        }
        #endregion
        #region ReloadTask Accessors
        /// <summary>
        /// Redirects the reload task link, and works even on a frozen event because the flag is not
        /// checked.
        /// </summary>
        public void ReloadTaskIdSetId(Guid id)
        {
            if (this.ReloadTaskId != id)
            {
                this.ReloadTaskId = id;
            }
        }
        public virtual ReloadTask ReloadTask
        {
            get
            {
                if (Immutable)
                {
                    // Reload task is looked up by id on each read while the event is frozen.
                    return _cache.Get<ReloadTask>(this.ReloadTaskId);
                }
                else
                {
                    return this._reloadTask;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._reloadTask = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "reloadTask");
                }
            }
        }
        #endregion
        #region UserSyncTask Accessors
        /// <summary>
        /// Same pattern for the user sync task: write only when the id differs, with no Immutable
        /// check.
        /// </summary>
        public void UserSyncTaskIdSetId(Guid id)
        {
            if (this.UserSyncTaskId != id)
            {
                this.UserSyncTaskId = id;
            }
        }
        public virtual UserSyncTask UserSyncTask
        {
            get
            {
                if (Immutable)
                {
                    return _cache.Get<UserSyncTask>(this.UserSyncTaskId);
                }
                else
                {
                    return this._userSyncTask;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._userSyncTask = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "userSyncTask");
                }
            }
        }
        #endregion
        #region ExternalProgramTask Accessors
        /// <summary>
        /// External program task id helper; like the others, it bypasses the Immutable guard.
        /// </summary>
        public void ExternalProgramTaskIdSetId(Guid id)
        {
            if (this.ExternalProgramTaskId != id)
            {
                this.ExternalProgramTaskId = id;
            }
        }
        public virtual ExternalProgramTask ExternalProgramTask
        {
            get
            {
                if (Immutable)
                {
                    // While the event is frozen, the external program task is fetched from the
                    // cache by id on each read.
                    return _cache.Get<ExternalProgramTask>(this.ExternalProgramTaskId);
                }
                else
                {
                    return this._externalProgramTask;
                }
            }
            set
            {
                if (!Immutable)
                {
                    this._externalProgramTask = value;
                }
                else
                {
                    throw InMemorySetException("CompositeEvent", "externalProgramTask");
                }
            }
        }
        #endregion


        #endregion

        #region Constructors
        public InnerCompositeEvent()
        {
            // Id and dates start at fixed defaults, the name and user name start empty, and the
            // link objects are left null.
            this._id = new System.Guid();
            this._createdDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._compositeRules = new List<CompositeEventRule>();
            this._name = "";
            this._enabled = true;

        }
        #endregion

        #region Immutable Methods
        public InnerCompositeEvent ToMutable()
        {

            // An event that is already editable is returned itself, so edits to the result change
            // the original.
            if (!Immutable) return this;

            // The new event is mutable from the start because its bool field defaults to false, so
            // the link setters below do not throw.
            InnerCompositeEvent newObject = new InnerCompositeEvent();

            newObject._cache = this._cache;
            newObject.ID = this.ID;
            newObject.CreatedDate = this.CreatedDate;
            newObject.ModifiedDate = this.ModifiedDate;
            newObject.ModifiedByUserName = this.ModifiedByUserName;
            // A link is copied only when its id is not Guid.Empty. For example, with ReloadTaskId
            // set and UserSyncTaskId empty, the copy receives a mutable copy of the reload task,
            // while its user sync task stays null from the constructor.
            if (this.TimeConstraintId != Guid.Empty)
            {
                // Because the source is frozen, this getter goes to the cache; if the cache
                // returns null, the copy's link is set to null instead of calling ToMutable.
                CompositeEventTimeConstraint c = TimeConstraint;
                newObject.TimeConstraint = c == null ? null : c.ToMutable();
            }

            // Each cached rule is converted with its own ToMutable and appended to the copy's
            // empty rule list, in the order the cache returned them.
            foreach (CompositeEventRule c in this.CompositeRules)
            {
                newObject.CompositeRules.Add(c.ToMutable());
            }
            if (this.OperationalId != Guid.Empty)
            {
                CompositeEventOperational c = Operational;
                newObject.Operational = c == null ? null : c.ToMutable();
            }

            newObject.Name = this.Name;
            newObject.Enabled = this.Enabled;
            newObject.EventType = this.EventType;
            // The three task links repeat the guard-then-copy step: read through the cache, store
            // null if nothing is found, otherwise store the task's mutable copy.
            if (this.ReloadTaskId != Guid.Empty)
            {
                ReloadTask c = ReloadTask;
                newObject.ReloadTask = c == null ? null : c.ToMutable();
            }

            if (this.UserSyncTaskId != Guid.Empty)
            {
                UserSyncTask c = UserSyncTask;
                newObject.UserSyncTask = c == null ? null : c.ToMutable();
            }

            if (this.ExternalProgramTaskId != Guid.Empty)
            {
                ExternalProgramTask c = ExternalProgramTask;
                newObject.ExternalProgramTask = c == null ? null : c.ToMutable();
            }


            // Privileges is passed over by assignment, and the copy is explicitly marked mutable
            // once everything else is filled in.
            newObject.Privileges = this.Privileges;
            newObject.Immutable = false;
            return newObject;
        }
        #endregion

        #region GetRelatedObjectID(string propertyName)
        public override Guid GetRelatedObjectID(string propertyName)
        {
            // The switch holds only a default branch, so any name, null included, leads to the
            // default Guid below.
            switch (propertyName)
            {
                default:
                    break;
            }
            return new Guid();
        }
        #endregion

        #region GetRelatedSecurityEntities()
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // A new empty list is built on every call, so callers cannot affect one another
            // through it.
            List<Tuple<Type, Guid>> list = new List<Tuple<Type, Guid>>();

            return list;
        }





        #endregion
    }
}
