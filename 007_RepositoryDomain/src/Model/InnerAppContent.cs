/*
 * Holds content settings attached to an app: a link to the app, a list of static content
 * references, a maximum file size, a link to a file extension white list and the remaining library
 * space. The Immutable flag selects the mode. When it is true, guarded setters throw and App,
 * WhiteList and References are resolved from _cache through AppId, WhiteListId and ReferencesIds;
 * when it is false, they return their backing fields. ToMutable makes an editable copy of a frozen
 * instance, converting each linked object with its own ToMutable.
 */
namespace Repository.Domain.Model
{
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.ExtendedFramework;
    public class InnerAppContent : AbstractRepositoryRootObject
    {
        public bool Immutable = false;
        public ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public string _modifiedByUserName;
        /// <summary>
        /// Read only by the frozen App getter and by ToMutable. The mutable getter returns _app
        /// instead, so the two can differ.
        /// </summary>
        public System.Guid AppId;
        public App _app;
        /// <summary>
        /// The constructor does not create this list, so it must be assigned before the add/delete
        /// helpers or the frozen References getter lock on it.
        /// </summary>
        public System.Collections.Generic.IList<System.Guid> ReferencesIds;
        public System.Collections.Generic.List<StaticContentReference> _references;
        public long _maxFileSize;
        public System.Guid WhiteListId;
        public FileExtensionWhiteList _whiteList;
        public long _remainingLibrarySpace;

        public override System.Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "id");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "createdDate");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "modifiedDate");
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
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "modifiedByUserName");
                }
                this._modifiedByUserName = value;
            }
        }
        /// <summary>
        /// A plain assignment when the id changes. It works on frozen instances, so it changes what
        /// App resolves to on the next read.
        /// </summary>
        public void AppIdSetId(System.Guid id)
        {
            if (this.AppId != id)
            {
                this.AppId = id;
            }
        }
        public virtual App App
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<App>(this.AppId);
                }
                return this._app;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "app");
                }
                this._app = value;
            }
        }
        /// <summary>
        /// Skips ids already present, keeping the list free of duplicates. It runs under the same
        /// lock as the frozen References getter.
        /// </summary>
        public void ReferencesIdsAddId(System.Guid id)
        {
            lock (this.ReferencesIds)
            {
                if (!this.ReferencesIds.Contains(id))
                {
                    this.ReferencesIds.Add(id);
                }
            }
        }
        public void ReferencesIdsDeleteId(System.Guid id)
        {
            lock (this.ReferencesIds)
            {
                if (this.ReferencesIds.Contains(id))
                {
                    this.ReferencesIds.Remove(id);
                }
            }
        }
        /// <summary>
        /// Frozen reads resolve ReferencesIds through the cache under the list lock. Mutable reads
        /// return _references, which the constructor creates empty.
        /// </summary>
        public virtual System.Collections.Generic.List<StaticContentReference> References
        {
            get
            {
                System.Collections.Generic.List<StaticContentReference> GetResult;
                if (this.Immutable)
                {
                    lock (this.ReferencesIds)
                    {
                        GetResult = this._cache.Get<StaticContentReference>(this.ReferencesIds);
                    }
                }
                else
                {
                    return this._references;
                }
                return GetResult;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "references");
                }
                this._references = value;
            }
        }
        /// <summary>
        /// MaxFileSize and RemainingLibrarySpace have setters with no Immutable check, so they stay
        /// writable on a frozen instance.
        /// </summary>
        public virtual long MaxFileSize
        {
            get
            {
                return this._maxFileSize;
            }
            set
            {
                this._maxFileSize = value;
            }
        }
        public void WhiteListIdSetId(System.Guid id)
        {
            if (this.WhiteListId != id)
            {
                this.WhiteListId = id;
            }
        }
        public virtual FileExtensionWhiteList WhiteList
        {
            get
            {
                if (this.Immutable)
                {
                    return this._cache.Get<FileExtensionWhiteList>(this.WhiteListId);
                }
                return this._whiteList;
            }
            set
            {
                if (this.Immutable)
                {
                    throw this.InMemorySetException("AppContent", "whiteList");
                }
                this._whiteList = value;
            }
        }
        public virtual long RemainingLibrarySpace
        {
            get
            {
                return this._remainingLibrarySpace;
            }
            set
            {
                this._remainingLibrarySpace = value;
            }
        }
        /// <summary>
        /// Only _references gets an empty list. _app, _whiteList, _cache and ReferencesIds stay
        /// null, both link ids stay Guid.Empty, and both sizes start at 0.
        /// </summary>
        public InnerAppContent()
        {
            this._id = System.Guid.Empty;
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._references = new System.Collections.Generic.List<StaticContentReference>();
        }
        /// <summary>
        /// Returns this when the instance is already editable. Otherwise it fills a new, mutable
        /// instance through its setters.
        /// </summary>
        public InnerAppContent ToMutable()
        {
            if (!this.Immutable)
            {
                return this;
            }
            InnerAppContent f = new InnerAppContent();
            f._cache = this._cache;
            f.ID = this.ID;
            f.CreatedDate = this.CreatedDate;
            f.ModifiedDate = this.ModifiedDate;
            f.ModifiedByUserName = this.ModifiedByUserName;
            // The app is copied only when AppId is non-empty, and a null cache result gives the
            // copy a null App. The copy's AppId, WhiteListId and ReferencesIds are never set here.
            if (this.AppId != System.Guid.Empty)
            {
                App m = this.App;
                f.App = m != null ? m.ToMutable() : null;
            }
            // Each reference is resolved from the cache and replaced by its ToMutable result, so
            // the copy's list holds separate objects.
            foreach (StaticContentReference q in this.References)
            {
                f.References.Add(q.ToMutable());
            }
            f.MaxFileSize = this.MaxFileSize;
            if (this.WhiteListId != System.Guid.Empty)
            {
                FileExtensionWhiteList n = this.WhiteList;
                f.WhiteList = n != null ? n.ToMutable() : null;
            }
            f.RemainingLibrarySpace = this.RemainingLibrarySpace;
            f.Privileges = this.Privileges;
            f.Immutable = false;
            return f;
        }
        /// <summary>
        /// Returns Guid.Empty for every property name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call, so no related entities are reported.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities()
        {
            return new System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>>();
        }
    }
}
