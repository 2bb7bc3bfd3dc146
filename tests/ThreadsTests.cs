/*
 * A TBackgroundThread is started paused, woken once and finished, while its events are counted. A
 * polling helper waits up to about five seconds for each expected state.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace LORVEBEX.Tests
{
	public class ThreadsTests
	{
		static void WaitFor(Func<bool> aCondition)
		{
			// After 500 polls of 10 ms the condition is asserted once more, so a timeout fails the
			// test.
			for (int i = 0; i < 500 && !aCondition(); i++) Thread.Sleep(10);
			Assert.True(aCondition());
		}

		[Fact]
		public void RunsPausesWakesAndFinishesABackgroundThread()
		{
			int lRuns = 0, lChanges = 0, lCleanups = 0;
			var lThread = new Threads.TBackgroundThread { Repeatedly = true };
			lThread.OnExecute += (s, e) => Interlocked.Increment(ref lRuns);
			lThread.OnChanging += (s, e) => Interlocked.Increment(ref lChanges);
			lThread.OnCleanup += (s, e) => Interlocked.Increment(ref lCleanups);

			// Pausing before Start makes the thread sleep after its first run, so exactly one run
			// is expected.
			lThread.Pause();
			lThread.Start();
			WaitFor(() => lThread.Sleeping);
			int lChangesWhilePaused = lChanges;
			Thread.Sleep(200);
			Assert.InRange(lChanges - lChangesWhilePaused, 0, 2);
			Assert.Equal(1, lRuns);
			Assert.True(lThread.CanWakeup && lThread.CanContinue);

			// Wakeup gives one more run before the thread sleeps again.
			lThread.Wakeup();
			WaitFor(() => lRuns == 2 && lThread.Sleeping);
			lThread.Finish();
			WaitFor(() => lCleanups == 1);
			Assert.Equal(2, lRuns);

			using (var lProcess = Process.Start(new ProcessStartInfo("sleep", "0.2") { UseShellExecute = false }))
			{
				Threads.WaitForExit(lProcess, new int[0]);
				Assert.True(lProcess.HasExited);
			}
		}
	}
}
