/*
 * Base for background work items: Execute wraps the subclass's PerformExecution with timing, so
 * each run records its own duration and adds it to a running total even when the run throws. An
 * atomic reservation flag lets a scheduler claim an item so it is held by one owner at a time.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Repository.Core.BackgroundWork
{
	public abstract class BackgroundWorkBase : IBackgroundWork
	{
		private readonly Stopwatch _executionDuration;
		/// <summary>
		/// 0 means free and 1 means reserved; it only changes through Interlocked, so two threads
		/// cannot both reserve the same item.
		/// </summary>
		private int _reserved;

		protected BackgroundWorkBase(string name)
			: this(name, string.Empty)
		{
		}

		protected BackgroundWorkBase(string name, string description)
		{
			_executionDuration = new Stopwatch();
			Name = name;
			Description = description;
		}

		public string Name { get; }
		public string Description { get; }
		public bool Unscheduled { get; private set; }

		public bool IsComplete { get; protected set; }
		public DateTime? EnqueueTime { get; set; }
		public TimeSpan? LastExecutionDuration { get; private set; }
		public TimeSpan TotalExecutionDuration { get; private set; }

		public void Execute()
		{
			try
			{
				PreExecute();
				PerformExecution();
			}
			finally
			{
				// Runs in finally so the duration figures are updated even when PerformExecution
				// throws.
				PostExecute();
			}
		}

		public void Unschedule()
		{
			Unscheduled = true;
		}

		protected internal abstract void PerformExecution();

		public bool TryReserve()
		{
			return Interlocked.CompareExchange(ref _reserved, 1, 0) == 0;
		}

		public bool TryRelease()
		{
			return Interlocked.CompareExchange(ref _reserved, 0, 1) == 1;
		}

		private void PreExecute()
		{
			IsComplete = false;
			_executionDuration.Start();
		}

		private void PostExecute()
		{
			_executionDuration.Stop();
			LastExecutionDuration = _executionDuration.Elapsed;
			TotalExecutionDuration += LastExecutionDuration.Value;
			_executionDuration.Reset();
		}
	}
}
