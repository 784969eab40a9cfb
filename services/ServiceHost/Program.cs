/*
 * Starts a WCF ServiceHost for each implementation and contract pair in Services, configured from
 * the first argument's file or Services.config beside the executable. It prints every endpoint's
 * contract and address, then blocks until Ctrl+C. Stop closes the same services through
 * ServiceHostStateManager, using the contract full names that Start passes to
 * ConfigurableServiceHost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using db.data.sfr;
using galsafen.db.fr;
using galsafen.fw.comm;

namespace ServiceHost
{
	/// <summary>
	/// Hosts the services below from Services.config (or the config file named on the command line) until Ctrl+C.
	/// </summary>
	public static class Program
	{
		/// <summary>The hosted services: implementation and contract, one line each.</summary>
		public static readonly Type[,] Services =
		{
			{ typeof(VolumeService), typeof(IVolumeService) },
			{ typeof(LogFileService), typeof(ILogFileService) },
			{ typeof(ImageService), typeof(IImageService) },
			{ typeof(RecoveryService), typeof(IRecoveryService) },
		};

		public static List<System.ServiceModel.ServiceHost> Start(string configFile)
		{
			var hosts = new List<System.ServiceModel.ServiceHost>();
			for (int i = 0; i < Services.GetLength(0); i++)
				hosts.Add(ConfigurableServiceHost.ConfigureAndStartService(Services[i, 0], Services[i, 1].FullName, configFile));
			return hosts;
		}

		public static void Stop()
		{
			for (int i = 0; i < Services.GetLength(0); i++)
				ServiceHostStateManager.Instance.Close(Services[i, 1].FullName);
		}

		public static void Main(string[] args)
		{
			string configFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services.config");
			foreach (var host in Start(configFile))
				foreach (var endpoint in host.Description.Endpoints)
					Console.WriteLine("{0} at {1}", endpoint.Contract.Name, endpoint.Address);
			var stop = new ManualResetEvent(false);
			// Setting e.Cancel keeps Ctrl+C from terminating the process, so Main can go on to
			// Stop after the event releases WaitOne.
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			Stop();
		}
	}
}
