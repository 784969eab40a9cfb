/*
 * Hosts a small WCF echo service from configuration files written to fresh temp folders. It then
 * checks that ConfigurableChannelCreator turns a client config plus a server URL into a working
 * channel or the right endpoint address. The host and channel tests set
 * ConfigurationHelper.ApplicationDataDirectory to their temp folder because the client config is
 * named by file name only. Hosts started with ConfigureAndStartService are closed through
 * ServiceHostStateManager under their contract name.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using galsafen.fw;
using galsafen.fw.comm;
using Xunit;

namespace Galsafen.Fw.Tests
{
    [ServiceContract]
    public interface IEcho
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEcho
    {
        /// <summary>
        /// The "echo " prefix shows that the reply came from the service and not from the request.
        /// </summary>
        public string Echo(string text) => "echo " + text;
    }

    public class HostingTests
    {
        [Fact]
        public void ServiceHostedFromConfigAnswersAChannelBuiltFromConfigAndServerUrl()
        {
            int port = FreePort();
            string dir = Path.Combine(Path.GetTempPath(), "fw-hosting-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string serverConfig = Path.Combine(dir, "server.config");
            // Services and contracts are named by full type name, as WCF configuration requires.
            // The endpoint address carries the chosen loopback port.
            File.WriteAllText(serverConfig, $@"<configuration><system.serviceModel><services>
  <service name=""{typeof(EchoService).FullName}"">
    <endpoint address=""http://127.0.0.1:{port}/Echo"" binding=""basicHttpBinding"" contract=""{typeof(IEcho).FullName}"" />
  </service></services></system.serviceModel></configuration>");
            // The client endpoint names host localhost and no port. The reply in the test can only
            // arrive if the address is rebuilt from the server URL passed below.
            File.WriteAllText(Path.Combine(dir, "Echo.config"), $@"<configuration><system.serviceModel><client>
  <endpoint name=""BasicHttpEndpoint_IEcho"" address=""http://localhost/Echo"" binding=""basicHttpBinding"" contract=""{typeof(IEcho).FullName}"" />
  </client></system.serviceModel></configuration>");
            ConfigurationHelper.ApplicationDataDirectory = dir;

            // ConfigureAndStartService returns the host already opened, and registers it so the
            // state manager can close it by contract name.
            var host = ConfigurableServiceHost.ConfigureAndStartService(typeof(EchoService), typeof(IEcho).FullName, serverConfig);
            try
            {
                Assert.Equal(CommunicationState.Opened, host.State);
                var channel = ConfigurableChannelCreator<IEcho>.CreateChannelFromServerUrl("Echo.config", $"http://127.0.0.1:{port}", "Echo");
                Assert.Equal("echo hi", channel.Echo("hi"));
                ConfigurableChannelCreator<IEcho>.DisposeChannel(channel);
            }
            finally
            {
                ServiceHostStateManager.Instance.Close(typeof(IEcho).FullName);
            }
            // This checks that closing through the manager closed this same host object.
            Assert.Equal(CommunicationState.Closed, host.State);
        }

        [Fact]
        public void MissingServiceConfigFileIsRefused()
        {
            // A config path that does not exist is rejected with ServiceConfigurationException
            // instead of a default host being built.
            Assert.Throws<ServiceConfigurationException>(() =>
                ConfigurableServiceHost.CreateFromConfigFile(typeof(EchoService), typeof(IEcho).FullName, "/nonexistent/server.config"));
        }

        [Fact]
        public void TcpServerUrlKeepsItsHostName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fw-tcp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Echo.config"), $@"<configuration><system.serviceModel><client>
  <endpoint name=""NetTcpEndpoint_IEcho"" address=""net.tcp://localhost/Echo"" binding=""netTcpBinding"" contract=""{typeof(IEcho).FullName}"" />
  </client></system.serviceModel></configuration>");
            ConfigurationHelper.ApplicationDataDirectory = dir;

            var factory = ConfigurableChannelCreator<IEcho>.CreateChannelFactoryFromServerUrl("Echo.config", "tcp://tcpserver:8085", "Echo");
            Assert.Equal(new Uri("net.tcp://tcpserver:8085/Echo"), factory.Endpoint.Address.Uri);
        }

        [Fact]
        public void DefaultHostIgnoresAnEarlierConfigFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fw-default-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string serverConfig = Path.Combine(dir, "server.config");
            File.WriteAllText(serverConfig, $@"<configuration><system.serviceModel><services>
  <service name=""{typeof(EchoService).FullName}"">
    <endpoint address=""http://127.0.0.1:1/Echo"" binding=""basicHttpBinding"" contract=""{typeof(IEcho).FullName}"" />
  </service></services></system.serviceModel></configuration>");

            // The host is created but never opened, so port 1 is not bound. The host only leaves
            // the config file as an earlier input.
            ConfigurableServiceHost.CreateFromConfigFile(typeof(EchoService), typeof(IEcho).FullName, serverConfig);
            // CreateDefault builds its own two endpoints; the one endpoint in the earlier config
            // file is not among them.
            Assert.Equal(2, ConfigurableServiceHost.CreateDefault(typeof(EchoService), typeof(IEcho).FullName, "Echo").Description.Endpoints.Count);
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free loopback port, which is read back before the
        /// listener stops.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
