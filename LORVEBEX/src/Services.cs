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
			public TServices()
				: base(typeof(object))
			{
			}

			public void StartAll()
			{
				for (int i = 0; i < this.Count; i++)
				{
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

		public static ServiceController GetServiceControllerByName(string aName)
		{
			return new ServiceController(SqlTools.GetLocalSqlServerServiceName(aName));
		}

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
			// A service that misses the state within aTimeout makes this method return false.
			try
			{
				aServiceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, aTimeout));
			}
			catch (System.ServiceProcess.TimeoutException)
			{
			}
			return (aServiceController.Status == ServiceControllerStatus.Running);
		}

		public static bool StartService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.StartService(vServiceController, aTimeout);
		}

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
			try
			{
				aServiceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, aTimeout));
			}
			catch (System.ServiceProcess.TimeoutException)
			{
			}
			return (aServiceController.Status == ServiceControllerStatus.Stopped);
		}

		public static bool StopService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.StopService(vServiceController, aTimeout);
		}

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
			try
			{
				aServiceController.WaitForStatus(ServiceControllerStatus.Paused, new TimeSpan(0, 0, aTimeout));
			}
			catch (System.ServiceProcess.TimeoutException)
			{
			}
			return (aServiceController.Status == ServiceControllerStatus.Paused);
		}

		public static bool PauseService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.PauseService(vServiceController, aTimeout);
		}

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
			try
			{
				aServiceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, aTimeout));
			}
			catch (System.ServiceProcess.TimeoutException)
			{
			}
			return (aServiceController.Status == ServiceControllerStatus.Running);
		}

		public static bool ContinueService(string aName, int aTimeout)
		{
			using (ServiceController vServiceController = Services.GetServiceControllerByName(aName))
				return Services.ContinueService(vServiceController, aTimeout);
		}
	}
}
