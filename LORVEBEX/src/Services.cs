/*
 * Controls background tasks and Windows services. TServices holds thread and BackgroundWorker
 * objects and starts or cancels them as a group. The static helpers open a ServiceController for a
 * name mapped through SqlTools.GetLocalSqlServerServiceName, read its status and capabilities, and
 * issue start, stop, pause or continue. Each command then waits up to a timeout given in seconds.
 * Every name-based overload disposes its controller after the single call it makes.
 */
namespace LORVEBEX
{
	using System;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Security;
	using System.ServiceProcess;
	using LORVEBEX.Classes;
	using LORVEBEX.Types;
	using Microsoft.Win32;
	using System.Windows.Forms;

	public static class Services
	{
		public class TServices : TMixCollection
		{
			/// <summary>
			/// With object as the item type, thread and worker objects can share the collection.
			/// The loops below handle just those two kinds.
			/// </summary>
			public TServices()
				: base(typeof(object))
			{
			}

			public void StartAll()
			{
				for (int i = 0; i < this.Count; i++)
				{
					// A TBackgroundThread starts only when its AutoStart is set. A
					// BackgroundWorker is always started, and RunWorkerAsync throws if that worker
					// is already busy. Items of other kinds are skipped.
					if (this[i] is LORVEBEX.Threads.TBackgroundThread)
					{
						if ((this[i] as IThread).AutoStart)
							(this[i] as IThread).Start();
					}
					else
						if (this[i] is BackgroundWorker)
							(this[i] as BackgroundWorker).RunWorkerAsync();
				}
			}

			/// <summary>
			/// Only requests an end and does not wait. CancelAsync throws for a worker whose
			/// WorkerSupportsCancellation is false.
			/// </summary>
			public void CancelAll()
			{
				for (int i = 0; i < this.Count; i++)
				{
					BackgroundWorker _BackgroundWorker = this[i] as BackgroundWorker;
					if (this[i] is LORVEBEX.Threads.TBackgroundThread)
						(this[i] as IThread).Finish();
					else if (_BackgroundWorker != null)
						_BackgroundWorker.CancelAsync();
				}
			}
		}

		/// <summary>
		/// Returns a new controller that the caller must dispose.
		/// </summary>
		public static ServiceController GetServiceControllerByName(string aName)
		{
			return new ServiceController(SqlTools.GetLocalSqlServerServiceName(aName));
		}

		/// <summary>
		/// A null controller gives false and leaves aStatus as it was. Reading Status throws if no
		/// service of that name exists.
		/// </summary>
		public static bool GetServiceStatus(ServiceController aServiceController, ref ServiceControllerStatus aStatus)
		{
			if (aServiceController == null)
				return false;
			aStatus = aServiceController.Status;
			return true;
		}

		public static bool GetServiceStatus(string aName, ref ServiceControllerStatus aStatus)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.GetServiceStatus(vServiceController, ref aStatus);
		}

		/// <summary>
		/// Start is always set, and Stop and PauseAndContinue are added from the controller's
		/// flags. A service that can stop but not pause gives Start|Stop.
		/// </summary>
		public static bool GetServiceStatus(ServiceController aServiceController, ref ServiceControllerStatus aStatus, ref EServiceCapacities aCapacity)
		{
			if (!Services.GetServiceStatus(aServiceController, ref aStatus))
				return false;
			aCapacity = EServiceCapacities.Start;
			if (aServiceController.CanStop)
				aCapacity |= EServiceCapacities.Stop;
			if (aServiceController.CanPauseAndContinue)
				aCapacity |= EServiceCapacities.PauseAndContinue;
			return true;
		}

		public static bool GetServiceStatus(string aName, ref ServiceControllerStatus aStatus, ref EServiceCapacities aCapacity)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.GetServiceStatus(vServiceController, ref aStatus, ref aCapacity);
		}

		/// <summary>
		/// Waits up to aTimeout seconds for aStatus; a service that misses it within that time gives false.
		/// </summary>
		private static bool WaitForStatus(ServiceController aServiceController, ServiceControllerStatus aStatus, int aTimeout)
		{
			try
			{
				// The timeout counts in seconds. Missing it is not an error, because the status
				// comparison below decides the result.
				aServiceController.WaitForStatus(aStatus, new TimeSpan(0, 0, aTimeout));
			}
			catch (System.ServiceProcess.TimeoutException)
			{
			}
			return (aServiceController.Status == aStatus);
		}

		/// <summary>
		/// Running returns true at once. Stopped issues Start and Paused issues Continue, while
		/// StartPending and the other pending states send nothing and only wait for Running.
		/// </summary>
		public static bool StartService(ServiceController aServiceController, int aTimeout)
		{
			if (aServiceController == null)
				return false;
			if (aServiceController.Status == ServiceControllerStatus.Running)
				return true;
			if (aServiceController.Status != ServiceControllerStatus.StartPending)
				if (aServiceController.Status == ServiceControllerStatus.Stopped)
					aServiceController.Start();
				else
					if (aServiceController.Status == ServiceControllerStatus.Paused)
						aServiceController.Continue();
			return Services.WaitForStatus(aServiceController, ServiceControllerStatus.Running, aTimeout);
		}

		public static bool StartService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.StartService(vServiceController, aTimeout);
		}

		/// <summary>
		/// Stopped returns true and a service that cannot stop returns false. StopPending only
		/// waits, and any other state sends Stop first.
		/// </summary>
		public static bool StopService(ServiceController aServiceController, int aTimeout)
		{
			if (aServiceController == null)
				return false;
			if (aServiceController.Status == ServiceControllerStatus.Stopped)
				return true;
			if (!aServiceController.CanStop)
				return false;
			if (aServiceController.Status != ServiceControllerStatus.StopPending)
				aServiceController.Stop();
			return Services.WaitForStatus(aServiceController, ServiceControllerStatus.Stopped, aTimeout);
		}

		public static bool StopService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.StopService(vServiceController, aTimeout);
		}

		/// <summary>
		/// Pausing is sent only from Running. PausePending only waits, and every other state
		/// returns false without waiting.
		/// </summary>
		public static bool PauseService(ServiceController aServiceController, int aTimeout)
		{
			if (aServiceController == null)
				return false;
			if (aServiceController.Status == ServiceControllerStatus.Paused)
				return true;
			if (!aServiceController.CanPauseAndContinue)
				return false;
			if (aServiceController.Status != ServiceControllerStatus.PausePending)
			{
				if (aServiceController.Status != ServiceControllerStatus.Running)
					return false;
				aServiceController.Pause();
			}
			return Services.WaitForStatus(aServiceController, ServiceControllerStatus.Paused, aTimeout);
		}

		public static bool PauseService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.PauseService(vServiceController, aTimeout);
		}

		/// <summary>
		/// Mirrors PauseService. Continue is sent only from Paused, ContinuePending only waits, and
		/// other states give false.
		/// </summary>
		public static bool ContinueService(ServiceController aServiceController, int aTimeout)
		{
			if (aServiceController == null)
				return false;
			if (aServiceController.Status == ServiceControllerStatus.Running)
				return true;
			if (!aServiceController.CanPauseAndContinue)
				return false;
			if (aServiceController.Status != ServiceControllerStatus.ContinuePending)
			{
				if (aServiceController.Status != ServiceControllerStatus.Paused)
					return false;
				aServiceController.Continue();
			}
			return Services.WaitForStatus(aServiceController, ServiceControllerStatus.Running, aTimeout);
		}

		public static bool ContinueService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.ContinueService(vServiceController, aTimeout);
		}
	}
}
