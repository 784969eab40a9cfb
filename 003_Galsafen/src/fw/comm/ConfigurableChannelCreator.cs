/*
 * Creates WCF client channels for a contract type from an endpoint configuration file kept in the
 * application data directory. One route derives the endpoint name and address from a server URL.
 * The other takes a configured endpoint's address and swaps in the server URL's host and port.
 * Endpoint names join a protocol prefix with the service name, and DisposeChannel shuts a channel
 * down in the way its state allows.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace galsafen.fw.comm
{
	public static class ConfigurableChannelCreator<TChannel>
	{
		public static ConfigurationChannelFactory<TChannel> CreateChannelFactoryFromServerUrl(string configFileName, string serverUrl, string serviceName)
		{
			string endpointName = string.Empty;
			EndpointAddress endpointAddress = null;
			GetEndpointNameAndAddressFromUri(serverUrl, serviceName, ref endpointName, ref endpointAddress);
			var configuration = GetConfiguration(configFileName);
			var channelFactory = new ConfigurationChannelFactory<TChannel>(endpointName, configuration, endpointAddress);
			return channelFactory;
		}



		public static TChannel CreateChannelFromServerUrl(string configFileName, string serverUrl, string serviceName)
		{
			var channelFactory = CreateChannelFactoryFromServerUrl(configFileName, serverUrl, serviceName);
			return channelFactory.CreateChannel();
		}

        public static TChannel CreateChannelFromConfig(string configFileName, string serverUrl, string serviceName)
        {
            var config = GetConfiguration(configFileName);
            ProtocolType protocol = GetProtocolByServerUrl(serverUrl);
            string endpointConfigName = GetEndpontConfigName(serviceName, protocol);
			var channelFactory = new ConfigurationChannelFactory<TChannel>(endpointConfigName, config, null);
			var binding = channelFactory.Endpoint.Binding;
            var fileContractUrl = channelFactory.Endpoint.Address.Uri;
			channelFactory.Close();
			var serverRealUrl = new Uri(serverUrl);
			string newFileContractUrl = new UriBuilder(fileContractUrl) { Host = serverRealUrl.Host, Port = serverRealUrl.Port }.Uri.ToString();
			var channelFactoryNew = new ConfigurationChannelFactory<TChannel>(endpointConfigName, config, new EndpointAddress(newFileContractUrl));
            return channelFactoryNew.CreateChannel();
        }

		public static void DisposeChannel(TChannel channel)
		{
			// A null channel, or one that is not an ICommunicationObject, is ignored.
			ICommunicationObject co = channel as ICommunicationObject;
			if (co != null)
			{
				// Close on a faulted channel would throw, so it is aborted instead. Other states
				// try a graceful close and fall back to Abort, rethrowing only unexpected
				// exception types.
				if (co.State == CommunicationState.Faulted)
				{
					co.Abort();
				}
				else if (co.State == CommunicationState.Closed)
				{
					// everything is fine, disposal of channel is expected to be opened yet.
				}
				else
				{
					try
					{
						co.Close();
					}
					catch (CommunicationException)
					{
						co.Abort();
					}
					catch (TimeoutException)
					{
						co.Abort();
					}
					catch (Exception)
					{
						co.Abort();
						throw;
					}
				}
			}
		}

        enum ProtocolType {
            Unsupported, Tcp, Http
        }

		private static ProtocolType GetProtocolByServerUrl(string serverUrl)
		{
            var protocol = ProtocolType.Unsupported;
			// The URL is lowercased first, so scheme matching ignores case. http maps to Http,
			// both net.tcp and the bare tcp map to Tcp, and anything else, https included, stays
			// Unsupported.
			Uri serverUri = new Uri(serverUrl.ToLower());
			string scheme = serverUri.Scheme;
			if (scheme.Equals(Uri.UriSchemeHttp.ToLower()))
			{
				protocol = ProtocolType.Http;
			}
			if (scheme.Equals(Uri.UriSchemeNetTcp.ToLower()))
			{
				protocol = ProtocolType.Tcp;
			}
			else if (scheme.Equals("tcp")) // not standard
			{
				protocol = ProtocolType.Tcp;
			}
            return protocol;
		}

        private static string GetEndpontConfigName(string serviceName, ProtocolType protocol)
        {
			string endpointConfigName = string.Empty;
            switch (protocol)
            {
                case ProtocolType.Tcp:
                    endpointConfigName = "NetTcpEndpoint_I"; 
                    break;
                case ProtocolType.Http:
                    endpointConfigName = "BasicHttpEndpoint_I";
                    break;
            }
            // For Unsupported no prefix is added, so the name is just the service name.
            endpointConfigName += serviceName;
            return endpointConfigName;
        }

		private static Configuration GetConfiguration(string configFileName)
		{
			// The file name is resolved against ConfigurationHelper.ApplicationDataDirectory, not
			// the executable's folder.
			string exeConfigFile = Path.Combine(ConfigurationHelper.ApplicationDataDirectory, configFileName);
			ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = exeConfigFile };
			Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			return configuration;
		}

		private static void GetEndpointNameAndAddressFromUri(string serverUri, string serviceName, ref string endpointName, ref EndpointAddress endpointAddress)
		{
			// The whole URL, path included, is lowercased before it becomes the endpoint address.
			string lowerServerUri = serverUri.ToLower();
			Uri serverUriObj = new Uri(lowerServerUri);
			string scheme = serverUriObj.Scheme;
			if (scheme.Equals(Uri.UriSchemeHttp.ToLower()))
			{
				endpointName = "BasicHttpEndpoint_I" + serviceName;
			}
			else if (scheme.Equals("tcp")) // not standard
			{
				// Keeps everything after the first tcp, which is the scheme, and puts net.tcp in
				// front of it.
				lowerServerUri = "net.tcp" + lowerServerUri.Substring(lowerServerUri.IndexOf("tcp") + 3);
				endpointName = "NetTcpEndpoint_I" + serviceName;
			}
			else if (scheme.Equals(Uri.UriSchemeNetTcp.ToLower()))
			{
				endpointName = "NetTcpEndpoint_I" + serviceName;
			}

			// For an unrecognized scheme, endpointName keeps the value the caller passed in, but
			// the address is still built.
			endpointAddress = new EndpointAddress(lowerServerUri + "/" + serviceName);
		}
	}
}
