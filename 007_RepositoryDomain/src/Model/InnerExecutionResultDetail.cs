/*
 * Holds one execution result detail, a typed message with its own detail creation date. It uses
 * the same two-mode scheme as the execution result. While Immutable is true, the guarded setters
 * throw and ExecutionResults is resolved through _cache from ExecutionResultsIds. While it is
 * false, plain fields are read and written. ToMutable yields an editable copy.
 */
namespace Repository.Domain.Model
{
    using System;
    using System.Collections.Generic;
    using Garvovex.Sense.ExtendedFramework;
    using global::Repository.Domain.Model.Interfaces;

    public class InnerExecutionResultDetail : AbstractRepositoryRootObject
    {
        public bool Immutable;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public string _modifiedByUserName;
        public DetailsTypeEnum _detailsType;
        public string _message;
        public DateTime _detailCreatedDate;
        public List<ExecutionResult> _ExecutionResults;
        /// <summary>
        /// Ids that the ExecutionResults getter resolves in immutable mode. The list is also the
        /// lock for that read and for the add and delete helpers, so it must be assigned before any
        /// of them run. The constructor does not assign it.
        /// </summary>
        public IList<Guid> ExecutionResultsIds;

        public override Guid ID
        {
            get { return _id; }
            set
            {
                // Like every setter in this class, rejects writes in immutable mode by throwing
                // what InMemorySetException returns, leaving the field unchanged.
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "id");
                this._id = value;
            }
        }

        public override DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "createdDate");
                this._createdDate = value;
            }
        }

        public override DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "modifiedDate");
                this._modifiedDate = value;
            }
        }

        public override string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "modifiedByUserName");
                this._modifiedByUserName = value;
            }
        }

        public virtual DetailsTypeEnum DetailsType
        {
            get { return _detailsType; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "detailsType");
                this._detailsType = value;
            }
        }

        public virtual string Message
        {
            get { return _message; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "message");
                this._message = value;
            }
        }

        public virtual DateTime DetailCreatedDate
        {
            get { return _detailCreatedDate; }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "detailCreatedDate");
                this._detailCreatedDate = value;
            }
        }

        /// <summary>
        /// In mutable mode this returns _ExecutionResults, which the constructor leaves null. In
        /// immutable mode it asks _cache for the ids in ExecutionResultsIds on every read, under
        /// that list's lock.
        /// </summary>
        public virtual List<ExecutionResult> ExecutionResults
        {
            get
            {
                if (!this.Immutable)
                    return this._ExecutionResults;

                List<ExecutionResult> retVal;
                lock (ExecutionResultsIds)
                {
                    retVal = this._cache.Get<ExecutionResult>(ExecutionResultsIds);
                }
                return retVal;
            }
            set
            {
                if (Immutable)
                    throw base.InMemorySetException("ExecutionResultDetail", "ExecutionResults");
                this._ExecutionResults = value;
            }
        }

        /// <summary>
        /// Adds only absent ids, so the list holds no duplicates: adding the same Guid twice leaves
        /// one entry.
        /// </summary>
        public void ExecutionResultsIdsAddId(Guid id)
        {
            lock (ExecutionResultsIds)
            {
                if (!ExecutionResultsIds.Contains(id))
                    ExecutionResultsIds.Add(id);
            }
        }

        /// <summary>
        /// Removes the id if it is present. Absent ids are ignored.
        /// </summary>
        public void ExecutionResultsIdsDeleteId(Guid id)
        {
            lock (ExecutionResultsIds)
            {
                if (ExecutionResultsIds.Contains(id))
                    ExecutionResultsIds.Remove(id);
            }
        }

        /// <summary>
        /// Defaults are a Guid.Empty id, SQLMinValue for all three dates and empty strings.
        /// DetailsType keeps its enum default, and the Ids list and _cache stay unassigned.
        /// </summary>
        public InnerExecutionResultDetail() : base() 
        {
            _id = new Guid();
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _message = "";
            _detailCreatedDate = DateTimeUtilities.SQLMinValue;
        }

        /// <summary>
        /// Returns this when the instance is already mutable. Otherwise the object initializer runs
        /// its assignments in order on a new instance whose Immutable is still false, so none of
        /// the setters throw. Setting Immutable = false comes last, so it cannot block the earlier
        /// setters. ExecutionResults is assigned as the cache lookup returns it, not converted item
        /// by item, and _cache is shared.
        /// </summary>
        public InnerExecutionResultDetail ToMutable()
        {
            if (!this.Immutable) return this;

            return new InnerExecutionResultDetail()
            {
            _cache = this._cache,
            ID = this.ID,
            CreatedDate = this.CreatedDate,
            ModifiedDate = this.ModifiedDate,
            ModifiedByUserName = this.ModifiedByUserName,
            DetailsType = this.DetailsType,
            Message = this.Message,
            DetailCreatedDate = this.DetailCreatedDate,
            ExecutionResults = this.ExecutionResults,
            Privileges = this.Privileges,
            Immutable = false
            };
        }

        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }

        /// <summary>
        /// Reports no security-related entities, returning a new empty list on each call.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
}
