/*
 * Registers every enabled work definition from the provider with the work manager and logs one
 * line for each registered item.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.Core.BackgroundWork
{
	public class BackgroundWorkInitiator : IBackgroundWorkInitiator
	{
		/// <summary>
		/// Invoked once per Initiate call, so the definitions are produced afresh each time.
		/// </summary>
		private readonly Func<IEnumerable<BackgroundWorkDefinition>> _backgroundWorkDefinitionsProvider;
		private readonly IBackgroundWorkManager _backgroundWorkManager;
		private readonly IQSLog _log;

		public BackgroundWorkInitiator(Func<IEnumerable<BackgroundWorkDefinition>> backgroundWorkDefinitionsProvider, IBackgroundWorkManager backgroundWorkManager, IQSLogManager logManager)
		{
			_backgroundWorkDefinitionsProvider = backgroundWorkDefinitionsProvider;
			_backgroundWorkManager = backgroundWorkManager;
			_log = logManager.GetLogger(Facility.System, GetType());
		}

		public void Initiate()
		{
			foreach (var backgroundWorkDefinition in _backgroundWorkDefinitionsProvider())
			{
				if (!backgroundWorkDefinition.Enabled)
				{
					continue;
				}

				// The description is appended only when it has non-whitespace text; for example,
				// name Cleanup with an empty description logs "Registered background work
				// Cleanup."
				string message = string.IsNullOrWhiteSpace(backgroundWorkDefinition.Work.Description)
									 ? Format.AsInvariant($"Registered background work {backgroundWorkDefinition.Work.Name}.")
									 : Format.AsInvariant($"Registered background work {backgroundWorkDefinition.Work.Name}. {backgroundWorkDefinition.Work.Description}.");
				// Logging follows registration, so a Register call that throws leaves no
				// "Registered" line for that item.
				_backgroundWorkManager.Register(backgroundWorkDefinition);
				_log.Info(message);
			}
		}
	}
}
