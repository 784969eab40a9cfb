/*
 * Creates WCF service hosts whose configuration comes from a chosen config file rather than the
 * application's own, then registers them by contract and opens them. The file path and contract
 * travel in static fields because ServiceHost's constructor calls ApplyConfiguration before the
 * derived constructor body runs. The shared lock keeps one caller's values from being replaced by
 * another's during construction.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace galsafen.fw.comm
{
	public class ConfigurableServiceHost : ServiceHost
	{
		static string configFilePath = string.Empty;
		static string contract = string.Empty;
		static object thisLock = new object();

		public ConfigurableServiceHost(Type serviceType, params Uri[] baseAddresses)
			: base(serviceType, baseAddresses)
		{
		}



		public ConfigurableServiceHost(Type serviceType)
			: base(serviceType)
		{
		}



		public static ServiceHost ConfigureAndStartService(Type serviceType, string contract, string configFilePath)
		{
			ServiceHost host = null;
			DateTime start = DateTime.MinValue;
			Logger.DebugFormat("Trying to lock initialization of {0}", serviceType.ToString());
			try
			{
				// The lock is reentrant for the same thread, so CreateFromConfigFile taking it
				// again inside does not deadlock. The initialization of all hosts is serialized
				// here.
				lock (thisLock)
				{
					start = DateTime.Now;
					Logger.DebugFormat("Locked initialization of {0}", serviceType.ToString());

					host = CreateFromConfigFile(serviceType, contract, configFilePath);
					// Registration throws if a host for the same contract was already inserted,
					// and the new host is then left unopened.
					ServiceHostStateManager.Instance.InsertServiceHost(contract, host);
					ServiceHostStateManager.Instance.Open(contract);
				}
			}
			finally
			{
				// start stays MinValue unless the lock was entered, so the unlock message is
				// logged only then. Its duration includes creating and opening the host.
				if (start > DateTime.MinValue)
				{
					TimeSpan duration = DateTime.Now - start;
					Logger.DebugFormat("Unlocked initialization of {0} (locked for {1} milliseconds)", serviceType.ToString(), ((long)duration.TotalMilliseconds).ToString());
				}
			}

			return host;
		}



		public static ServiceHost CreateFromConfigFile(Type serviceType, string contract, string configFilePath)
		{
			try
			{
				// A missing file raises ServiceConfigurationException, which is logged and
				// rethrown. Exceptions from construction itself pass through this catch untouched.
				if (File.Exists(configFilePath))
				{
					lock (thisLock)
					{
						ConfigurableServiceHost.configFilePath = configFilePath;
						ConfigurableServiceHost.contract = contract;
						ConfigurableServiceHost host = new ConfigurableServiceHost(serviceType);
						return host;
					}
				}
				else
				{
					throw new ServiceConfigurationException("configFile not found: " + configFilePath + ".");
				}
			}
			catch (ServiceConfigurationException ex)
			{
				Logger.Error(ex.Message.ToString());
				throw;
			}
		}



		public static ServiceHost CreateDefault(Type serviceType, string contract, string endpointAddress)
		{
			lock (thisLock)
			{
				// Clearing the fields makes ApplyConfiguration fall back to the base behavior
				// during construction.
				ConfigurableServiceHost.configFilePath = string.Empty;
				ConfigurableServiceHost.contract = string.Empty;
				return CreateWithDefaultConfiguration(serviceType, contract, endpointAddress);
			}
		}



		protected override void ApplyConfiguration()
		{
			if (string.IsNullOrEmpty(configFilePath))
			{
				base.ApplyConfiguration();
				return;
			}

			try
			{
				LoadConfigFromCustomLocation(contract, configFilePath);
			}
			catch (Exception ex)
			{
				Logger.Error(ex.Message.ToString());
				// The base configuration is applied before rethrowing, so the exception still
				// aborts host construction.
				base.ApplyConfiguration();
				throw;
			}
		}



		private static ConfigurableServiceHost CreateWithDefaultConfiguration(Type serviceType, string contract, string endpointAddress)
		{
			Uri[] baseAddresses = new Uri[]
			{
				new Uri("http://localhost:8080/"),
				new Uri("net.tcp://localhost:8085/")
			};
			ConfigurableServiceHost serviceHost = new ConfigurableServiceHost(serviceType, baseAddresses);
			serviceHost.AddServiceEndpoint(contract, new BasicHttpBinding(), endpointAddress);
			serviceHost.AddServiceEndpoint(contract, new NetTcpBinding(), endpointAddress);
			return serviceHost;
		}



		private static bool CreationFailed(ConfigurableServiceHost host)
		{
			if (host == null)
				return true;

			return false;
		}



		private void LoadConfigFromCustomLocation(string contract, string configFile)
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap
			{
				ExeConfigFilename = configFile
			};


			// Always create a full map with all the user configs even if we are not using one here.
			// The System.ServiceModel.Configuration.ServiceModelSectionGroup class is just a section
			// group and does not deal with reading the user file (it's not its job)
			Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			ServiceModelSectionGroup serviceModel = ServiceModelSectionGroup.GetSectionGroup(configuration);
			foreach (ServiceElement se in serviceModel.Services.Services)
			{
				ServiceEndpointElementCollection sec = se.Endpoints;
				// Only each service's first endpoint is compared with the contract, ignoring case.
				// Every matching service is loaded, and if none matches, nothing from the file is
				// applied.
				if (sec.Count > 0 && sec[0].Contract.ToLower() == contract.ToLower())
				{
					this.LoadConfigurationSection(se);
				}
			}
		}
	}
}
