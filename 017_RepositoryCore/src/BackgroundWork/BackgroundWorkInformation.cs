/*
 * Snapshot of how many background jobs are running and how many wait in the queue.
 */
namespace Repository.Core.BackgroundWork
{
	public class BackgroundWorkInformation
	{
		public int JobsRunning { get; set; }
		public int JobsInQueue { get; set; }
	}
}
