/*
 * Holds the operational side of a reload task: the last execution result, the next execution time
 * and the reload tasks that point at this record. Like the other repository objects it has a
 * mutable mode with plain backing fields and an immutable mode. In immutable mode setters throw
 * the exception built by InMemorySetException, and references are read through _cache using
 * LastExecutionResultId and ReloadTasksIds. ToMutable produces an editable copy, converting the
 * last execution result and passing the reload task list through as resolved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    public class InnerReloadTaskOperational : AbstractRepositoryRootObject {
        public Boolean Immutable = false;
        public ICachedEntity _cache;
        public Guid _id;
        public DateTime _createdDate;
        public DateTime _modifiedDate;
        public String _modifiedByUserName;
        public Guid LastExecutionResultId;
        public ExecutionResult _lastExecutionResult;
        public DateTime _nextExecution;
		public List<ReloadTask> _ReloadTasks;
		/// <summary>
		/// The constructor does not create this list. It must be assigned before
		/// ReloadTasksIdsAddId, ReloadTasksIdsDeleteId or the immutable-mode ReloadTasks getter is
		/// used, because each of them locks it.
		/// </summary>
		public IList<Guid> ReloadTasksIds;

        public override Guid ID { 
            get { return _id; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "id");
                _id = value;
            }
        }

        public override DateTime CreatedDate { 
            get { return _createdDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "createdDate");
                _createdDate = value;
            }
        }

        public override DateTime ModifiedDate { 
            get { return _modifiedDate; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "modifiedDate");
                _modifiedDate = value;
            }
        }

        public override String ModifiedByUserName { 
            get { return _modifiedByUserName; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        /// <summary>
        /// Updates only the key, even on frozen instances, and leaves _lastExecutionResult as it
        /// was.
        /// </summary>
        public void LastExecutionResultIdSetId(Guid id){
            if (LastExecutionResultId != id){
                LastExecutionResultId = id;
            } 
        }
		[Required]
		public virtual ExecutionResult LastExecutionResult { 
            // Frozen instances resolve the result from the cache by LastExecutionResultId, so an
            // object assigned before freezing is not seen unless the id matches it.
            get { return Immutable ? _cache.Get<ExecutionResult>(LastExecutionResultId) : _lastExecutionResult; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "lastExecutionResult");
				_lastExecutionResult = value;
            }
        }

        public virtual DateTime NextExecution { 
            get { return _nextExecution; }
            set {
                if (Immutable)
                    throw InMemorySetException("ReloadTaskOperational", "nextExecution");
                _nextExecution = value;
            }
        }

		public virtual List<ReloadTask> ReloadTasks{
			get { 
					List<ReloadTask> _value;
					if (Immutable) {
						// The lookup holds the lock that the add and delete methods take, so it
						// never reads the id list while one of them is changing it.
						lock(ReloadTasksIds){
							_value = _cache.Get<ReloadTask> (ReloadTasksIds);
						}
					} else { 
						return _ReloadTasks;
					}
					return _value;
				}
			set {
				if (Immutable)
					throw InMemorySetException("ReloadTaskOperational", "ReloadTasks");
				_ReloadTasks = value;
			}
		}


		/// <summary>
		/// Adding an id that is already present changes nothing, so the list holds each id at most
		/// once.
		/// </summary>
		public void ReloadTasksIdsAddId(Guid id){
			lock (ReloadTasksIds) {
				if(!ReloadTasksIds.Contains (id)){
					ReloadTasksIds.Add (id);
				}
			}
		}

		/// <summary>
		/// Removing an absent id is a no-op; with no duplicates stored, one Remove clears the id.
		/// </summary>
		public void ReloadTasksIdsDeleteId(Guid id){
			lock (ReloadTasksIds) {
				if(ReloadTasksIds.Contains (id)){
					ReloadTasksIds.Remove (id);
				}
			}
		}



        /// <summary>
        /// NextExecution starts at the SQL minimum date like the timestamps. No reload task list or
        /// id list is created.
        /// </summary>
        public InnerReloadTaskOperational(){
            _id = Guid.Empty;
            _createdDate = DateTimeUtilities.SQLMinValue;
            _modifiedDate = DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _nextExecution = DateTimeUtilities.SQLMinValue;
        }




        public InnerReloadTaskOperational ToMutable()
        {
            // Mutable instances are returned unchanged, not copied.
            if (!Immutable)
                return this;

            var temp = new InnerReloadTaskOperational
            {
                _cache = this._cache,
                ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
                NextExecution = NextExecution,
		
                ReloadTasks = ReloadTasks,
		
                Privileges = Privileges,
                Immutable = false
            };
            
            // The last execution result is converted only when its id is set. An empty id leaves
            // the copy's reference null, and a null lookup result stays null.
            if (LastExecutionResultId != Guid.Empty)
            {
                var lastExecutionResult = this.LastExecutionResult;
                temp.LastExecutionResult = (lastExecutionResult) != null ? lastExecutionResult.ToMutable() : null;
            }

            return temp;
        }

		public override IDictionary<string,string> GetPropertyValues() {
			throw new NotImplementedException ();
		}

		public override Guid GetSingleReferenceID(String referenceName) {
			throw new NotImplementedException ();
		}

		public override Guid GetRelatedObjectID(String propertyName) {
			return Guid.Empty;
		}

        /// <summary>
        /// A new empty list is built on every call, so callers can change it freely.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
    }
    }
