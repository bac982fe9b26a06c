/*
 * Base for background work that deletes entities. It adds a helper that deletes a batch through a
 * model repository and reports which IDs failed, logging the broken rules for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.BackgroundWork
{
	public abstract class DeleteEntitiesBackgroundWork : BackgroundWorkBase
	{
		private readonly IQSLog _systemLog;

		protected DeleteEntitiesBackgroundWork(string name, IQSLogManager logManager) : base(name)
		{
			_systemLog = logManager.GetLogger(Facility.System, GetType());
		}

		protected DeleteEntitiesBackgroundWork(string name, string description, IQSLogManager logManager) : base(name, description)
		{
			_systemLog = logManager.GetLogger(Facility.System, GetType());
		}

		/// <summary>
		/// Returns true with an empty list when the repository deletes everything. Otherwise it
		/// logs one warning per failed ID, joining that ID's rule texts with commas, and returns
		/// exactly those IDs.
		/// </summary>
		public bool TryDeleteMany<T>(IModelRepository<T> modelRepository, IEnumerable<T> items, out List<Guid> remainingIds) 
			where T : class, IValidatable<T>, IRepositoryObject
		{
			if (!modelRepository.TryDeleteMany(items, out IDictionary<Guid, IList<IBrokenRule>> errors))
			{
				foreach (var id in errors.Keys)
				{
					_systemLog.Warn(
						Format.AsInvariant($"DeleteMany was not not successful for {typeof(T).Name} ID: {id}. {string.Join(", ", errors[id].Select(rule => rule.ErrorText))} "));
				}
				remainingIds = errors.Keys.ToList();
				return false;
			}
			remainingIds = new List<Guid>();
			return true;
		}
	}
}
