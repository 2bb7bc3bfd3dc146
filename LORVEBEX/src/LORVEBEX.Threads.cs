/*
 * Provides two helpers for a WinForms program. The first waits for another process to exit while
 * still pumping window messages, and drops messages with chosen ids during the wait. The second is
 * a BackgroundWorker subclass. A caller hooks OnStartup, OnExecute and OnCleanup, then calls
 * Start. The worker thread raises startup once, then runs execute, optionally repeating it with
 * sleeps on a shared AutoResetEvent between runs. Other threads steer that loop through Wakeup,
 * Pause, Continue and Finish, which set the shared flags (mPulse, Suspended, CancellationPending)
 * and signal the event. OnChanging and OnChanged bracket each step.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using LORVEBEX;

namespace LORVEBEX
{
  public static class Threads
  {
    /// <summary>
    /// Pumps pending messages on the calling thread, so it only has an effect on a thread that owns
    /// a message loop, such as the UI thread.
    /// </summary>
    public static void ProcessMessages()
    {
      Application.DoEvents();
    }

    /// <summary>
    /// Polls every 10 ms until the process exits and pumps messages between polls, so the UI stays
    /// responsive while messages with the given ids are swallowed. The finally restores normal
    /// dispatch even if a pumped handler throws.
    /// </summary>
    public static void WaitForExit(Process aProcess, int[] aFilteredIds)
    {
      TMessageFilter lMessageFilter = new TMessageFilter(aFilteredIds);
      Application.AddMessageFilter(lMessageFilter);
      try
      {
        while (!aProcess.WaitForExit(10))
          ProcessMessages();
      }
      finally
      {
        Application.RemoveMessageFilter(lMessageFilter);
      }
    }

    public class TMessageFilter : IMessageFilter
    {
      private int[] mFilteredIds;

      public TMessageFilter(int[] aFilteredIds)
      {
        mFilteredIds = aFilteredIds;
      }

      /// <summary>
      /// Returning true drops the message before dispatch. The scan is linear and expects a
      /// non-null array; an empty array lets every message through.
      /// </summary>
      public bool PreFilterMessage(ref Message aMessage)
      {
        for (int i = 0; i < mFilteredIds.Length; i++)
          if (aMessage.Msg == mFilteredIds[i])
            return true;

        return false;
      }
    }

    public class TThreads
    {
      public TThreads()
      {
      }
    }

    public class TBackgroundThread : System.ComponentModel.BackgroundWorker, IOwned, INamed, IAssigned, IThread, IChangeable
    {
      private Guid mID = Guid.Empty;
      private string mName = string.Empty;
      private bool mAutoStart = true;
      private AutoResetEvent mAutoResetEvent = null;
      private object mOwner = null;
      private bool mRepeatedly = false;
      private int mWakeupTime = 0;
      private bool mSleeping = false;
      private bool mSuspended = false;
      private object mTag = null;
      private bool mPulse = false;

      public TBackgroundThread()
      {
        WorkerReportsProgress = true;
        // Finish calls CancelAsync, which throws InvalidOperationException unless this is enabled.
        WorkerSupportsCancellation = true;
      }

      [System.ComponentModel.Browsable(false)]
      public string Type
      {
        get { return this.GetType().FullName; }
      }

      public override object InitializeLifetimeService()
      {
        // Passes the base lease, or null when it is not an ILease, to the Remoting helper and
        // returns whatever that helper gives back.
        return Remoting.InitializeLifetimeService(base.InitializeLifetimeService() as System.Runtime.Remoting.Lifetime.ILease);
      }

      /// <summary>
      /// Copies settings only. ID, Owner, the running state and the pause state are left untouched,
      /// and null or any other type throws ArgumentException.
      /// </summary>
      public virtual void Assign(object aSource)
      {
        TBackgroundThread lSource = aSource as TBackgroundThread;
        if (lSource == null)
          throw new ArgumentException("LORVEBEX.Threads.TBackgroundThread.Assign");

        Name = lSource.Name;
        AutoStart = lSource.AutoStart;
        Repeatedly = lSource.Repeatedly;
        WakeupTime = lSource.WakeupTime;
        Tag = lSource.Tag;
      }

      private AutoResetEvent AutoResetEvent
      {
        get
        {
          // Created on first use, under the lock so the worker and a caller on another thread
          // share one event. It starts unsignalled, so the first Sleep really waits.
          lock (this)
          {
            if (mAutoResetEvent == null)
              mAutoResetEvent = new AutoResetEvent(false);
            return mAutoResetEvent;
          }
        }
      }

      [System.ComponentModel.Browsable(false)]
      public virtual object Owner
      {
        get { return mOwner; }
        set
        {
          if (mOwner == value)
            return;
          mOwner = value;
        }
      }

      [System.ComponentModel.Browsable(false)]
      public object Parent
      {
        get { return Tools.GetParent(Owner); }
      }

      [System.ComponentModel.Browsable(false)]
      public object RootParent
      {
        get { return Tools.GetRootParent(Owner); }
      }

      [System.ComponentModel.Browsable(false)]
      public virtual Guid ID
      {
        get { return mID; }
        set
        {
          if (mID == value)
            return;
          mID = value;
        }
      }

      [System.ComponentModel.Browsable(false)]
      public virtual Guid Id
      {
        // Read-only alias for ID.
        get { return ID; }
      }

      public virtual string Name
      {
        get { return mName; }
        // Setters lock so writes from another thread don't interleave. Getters read without the
        // lock.
        set
        {
          lock (this)
          {
            mName = value;
          }
        }
      }

      public virtual bool AutoStart
      {
        get { return mAutoStart; }
        set
        {
          lock (this)
          {
            mAutoStart = value;
          }
        }
      }

      public virtual bool Repeatedly
      {
        get { return mRepeatedly; }
        set
        {
          lock (this)
          {
            mRepeatedly = value;
          }
        }
      }

      public virtual int WakeupTime
      {
        get { return mWakeupTime; }
        set
        {
          lock (this)
          {
            mWakeupTime = value;
          }
        }
      }

      public bool Sleeping
      {
        // True only while the worker is inside Sleep in the loop of OnDoWork.
        get { return mSleeping; }
      }

      public bool Suspended
      {
        get { return mSuspended; }
        set
        {
          // Setting true changes nothing until the worker next reaches its pause check after an
          // execute or a wait. Clearing also signals the event, so a worker paused with WakeupTime
          // 0 leaves its infinite wait.
          mSuspended = value;
          if (!mSuspended)
            AutoResetEvent.Set();
        }
      }

      /// <summary>
      /// These derive from BackgroundWorker state, so each is false whenever the worker isn't
      /// running.
      /// </summary>
      public bool Executing
      {
        get { return IsBusy; }
      }

      public bool Finishing
      {
        get { return CancellationPending; }
      }

      public bool CanStart
      {
        get { return !IsBusy; }
      }

      public bool CanFinish
      {
        get { return IsBusy; }
      }

      public bool CanWakeup
      {
        get { return IsBusy && Sleeping; }
      }

      public bool CanPause
      {
        get { return IsBusy && !Suspended; }
      }

      public bool CanContinue
      {
        get { return IsBusy && Suspended; }
      }

      public object Tag
      {
        get { return mTag; }
        set { mTag = value; }
      }

      /// <summary>
      /// Runs on a pool thread after Start.
      /// </summary>
      protected override void OnDoWork(System.ComponentModel.DoWorkEventArgs aDoWorkEventArgs)
      {
        DoChanging();
        // Startup runs before the try, so cleanup is raised only after startup has returned.
        DoStartup();
        DoChanged();

        // Cleanup runs in finally, so it also runs when an execute handler throws.
        try
        {
          while (true)
          {
            DoChanging();
            DoExecute();
            DoChanged();

            if (CancellationPending)
              break;

            // With Repeatedly false, execute runs exactly once before cleanup.
            if (!Repeatedly)
              break;

            // With WakeupTime at 0 or below and no pause, the next run starts at once without
            // waiting.
            if (WakeupTime <= 0 && !Suspended)
              continue;

            // This loop keeps a paused worker waiting until Wakeup pulses it once, Continue clears
            // the pause, or Finish cancels. An unpaused worker passes through it once, so it waits
            // at most WakeupTime before the next run. A WakeupTime of 0 waits for the signal alone.
            do
            {
              DoChanging();
              mSleeping = true;
              try
              {
                DoChanged();
                DoChanging();
                // Example: with WakeupTime 500 and no pause, one wait of up to 500 ms precedes the
                // next run. When paused, each 500 ms timeout loops back until Wakeup, Continue or
                // Finish ends the wait.
                Sleep(WakeupTime == 0 ? Timeout.Infinite : WakeupTime);
              }
              finally
              {
                mSleeping = false;
              }
              DoChanged();
            } while (!CancellationPending && (Suspended && !mPulse));

            // Cleared so each extra run while paused needs its own Wakeup. A signal that arrives
            // during execute stays set on the event, so the next Sleep returns at once.
            mPulse = false;
            if (CancellationPending)
              break;

            // Runs after every wait not ended by Finish, just before the next execute.
            DoWakeup();
          }

          // A loop ended by Finish reports itself cancelled to the completion handlers.
          aDoWorkEventArgs.Cancel = CancellationPending;
        }
        finally
        {
          DoChanging();
          DoCleanup();
          DoChanged();
        }
      }

      /// <summary>
      /// BackgroundWorker raises this through its async operation, so it runs on the starting
      /// thread when that thread has a synchronization context, such as the UI thread. The pair
      /// brackets the RunWorkerCompleted handlers.
      /// </summary>
      protected override void OnRunWorkerCompleted(System.ComponentModel.RunWorkerCompletedEventArgs aRunWorkerCompletedEventArgs)
      {
        DoChanging();
        base.OnRunWorkerCompleted(aRunWorkerCompletedEventArgs);
        DoChanged();
      }

      private EventHandler mOnStartup = null;
      private EventHandler mOnExecute = null;
      private EventHandler mOnCleanup = null;
      private EventHandler mOnChanging = null;
      private EventHandler mOnChanged = null;

      /// <summary>
      /// Lock-free add and remove: build a new combined delegate from a snapshot and swap it in
      /// only if the field still holds that snapshot, else retry with the value another thread
      /// stored. Startup handlers run once on the worker thread.
      /// </summary>
      public event EventHandler OnStartup
      {
        add
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnStartup;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Combine(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnStartup, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
        remove
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnStartup;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Remove(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnStartup, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
      }

      /// <summary>
      /// Same pattern; handlers run on the worker thread once per pass of the loop.
      /// </summary>
      public event EventHandler OnExecute
      {
        add
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnExecute;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Combine(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnExecute, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
        remove
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnExecute;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Remove(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnExecute, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
      }

      /// <summary>
      /// Same pattern; handlers run once after the loop, also after an execute handler throws.
      /// </summary>
      public event EventHandler OnCleanup
      {
        add
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnCleanup;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Combine(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnCleanup, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
        remove
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnCleanup;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Remove(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnCleanup, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
      }

      /// <summary>
      /// Changing and changed are raised in pairs around startup, each execute, entering and
      /// leaving a wait, cleanup and completion. All but the completion pair fire on the worker
      /// thread.
      /// </summary>
      public event EventHandler OnChanging
      {
        add
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnChanging;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Combine(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnChanging, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
        remove
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnChanging;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Remove(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnChanging, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
      }

      public event EventHandler OnChanged
      {
        add
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnChanged;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Combine(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnChanged, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
        remove
        {
          EventHandler lOldEvent;
          EventHandler lCurrentEvent = mOnChanged;
          do
          {
            lOldEvent = lCurrentEvent;
            EventHandler lNewEvent = (EventHandler)System.Delegate.Remove(lOldEvent, value);
            lCurrentEvent = System.Threading.Interlocked.CompareExchange(ref mOnChanged, lNewEvent, lOldEvent);
          } while (lCurrentEvent != lOldEvent);
        }
      }

      private void DoChanging()
      {
        if (mOnChanging != null)
          mOnChanging(this, EventArgs.Empty);
      }

      private void DoChanged()
      {
        if (mOnChanged != null)
          mOnChanged(this, EventArgs.Empty);
      }

      /// <summary>
      /// WaitOne returns on signal or timeout and consumes the signal. Its result is ignored, so
      /// callers can't tell which one ended the wait.
      /// </summary>
      protected void Sleep(int aMillisecondsTimeout)
      {
        AutoResetEvent.WaitOne(aMillisecondsTimeout, true);
      }

      protected override void Dispose(bool aDisposing)
      {
        lock (this)
        {
          // Later access through the AutoResetEvent property would lazily create a fresh event.
          if (aDisposing && mAutoResetEvent != null)
          {
            mAutoResetEvent.Close();
            mAutoResetEvent = null;
          }
        }
        base.Dispose(aDisposing);
      }

      public virtual void Start()
      {
        // RunWorkerAsync throws InvalidOperationException if the worker is already busy; CanStart
        // reports that state.
        RunWorkerAsync();
      }

      public virtual void Start(object aArgument)
      {
        RunWorkerAsync(aArgument);
      }

      /// <summary>
      /// CancelAsync only raises a flag. Setting the event ends a current wait at once, even an
      /// infinite one. A running execute handler still finishes before the loop sees the flag.
      /// </summary>
      public virtual void Finish()
      {
        CancelAsync();
        AutoResetEvent.Set();
      }

      public virtual void Wakeup()
      {
        // The flag is set before the signal so the woken worker sees it in its loop condition and
        // doesn't return to waiting.
        mPulse = true;
        AutoResetEvent.Set();
      }

      public virtual void Pause()
      {
        // Takes effect only after the current execute, and only for repeating workers, since
        // non-repeating ones stop after one run.
        Suspended = true;
      }

      public virtual void Continue()
      {
        Suspended = false;
      }

      protected virtual void DoStartup()
      {
        if (mOnStartup != null)
          mOnStartup(this, EventArgs.Empty);
      }

      protected virtual void DoExecute()
      {
        if (mOnExecute != null)
          mOnExecute(this, EventArgs.Empty);
      }

      /// <summary>
      /// Empty hook that subclasses can override.
      /// </summary>
      protected virtual void DoWakeup()
      {
      }

      protected virtual void DoCleanup()
      {
        if (mOnCleanup != null)
          mOnCleanup(this, EventArgs.Empty);
      }
    }
  }
}
