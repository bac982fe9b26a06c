/*
 * Bundles a work item with its schedule and priority; Enabled defaults to true, and disabled
 * definitions are skipped at registration.
 */
namespace Repository.Core.BackgroundWork
{
	public abstract class BackgroundWorkDefinition
	{
		public BackgroundWorkSchedule Schedule { get; protected set; }

		public BackgroundWorkBase Work { get; protected set; }

		public BackgroundWorkPriority Priority { get; protected set; }

		public bool Enabled { get; protected set; } = true;
	}
}
