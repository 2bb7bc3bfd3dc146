/*
 * Puts two TBackgroundThreads and a BackgroundWorker into TServices. It checks that StartAll
 * starts all but the one with AutoStart = false, and that CancelAll stops the running ones within
 * five seconds.
 */
using System.ComponentModel;
using System.Threading;
using Xunit;

namespace LORVEBEX.Tests
{
	public class ServicesTests
	{
		[Fact]
		public void StartAllStartsTheAutoStartWorkersAndCancelAllStopsThem()
		{
			var lServices = new Services.TServices();
			var lThread = new Threads.TBackgroundThread { Repeatedly = true, WakeupTime = 0 };
			lThread.Pause();
			var lIdle = new Threads.TBackgroundThread { AutoStart = false };
			var lWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
			// The worker loops until it is cancelled, so only CancelAll can end it.
			lWorker.DoWork += (s, e) => { while (!lWorker.CancellationPending) Thread.Sleep(5); };
			lServices.Add(lThread);
			lServices.Add(lIdle);
			lServices.Add(lWorker);

			lServices.StartAll();
			Assert.True(lThread.IsBusy && lWorker.IsBusy);
			Assert.False(lIdle.IsBusy);
			Assert.True(SpinWait.SpinUntil(() => lThread.Sleeping, 5000));
			lServices.CancelAll();
			Assert.True(SpinWait.SpinUntil(() => !lThread.IsBusy && !lWorker.IsBusy, 5000));
		}
	}
}
