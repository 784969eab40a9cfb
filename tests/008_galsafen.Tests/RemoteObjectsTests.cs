/*
 * Drives the clients through Module1's native entry points the way a C++ caller does, building
 * native strings and client objects by hand in unmanaged memory. Fill lays out a wide string.
 * CreateRemoteObjects turns a server URL, and optionally a config path, into a CRemoteObjects.
 * ClientOf gives a client block tied to that object, which Module1.GetImage, GetRegistry,
 * GetFileTransfer and GetRecovery resolve to managed clients. The second test hosts its own image
 * service that answers an older version, to see the client's error reach the native caller through
 * a ref Exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using CrtSupport;
using galsafen.fw.comm;
using std;
using xv;
using Xunit;

namespace galsafen.db.fr.Tests
{
    [Collection("fr services")]
    public unsafe class RemoteObjectsTests
    {
        private readonly FrServicesFixture services;

        public RemoteObjectsTests(FrServicesFixture services)
        {
            this.services = services;
        }

        /// <summary>A native wide string as the C++ caller hands it over: characters behind the first word, length, capacity.</summary>
        private static void Fill(long* nativeString, string value)
        {
            // The characters are copied to unmanaged memory so the string does not move. Words 2
            // and 3 both get the length, so capacity equals length.
            nativeString[0] = (long)Marshal.StringToHGlobalUni(value);
            nativeString[2] = nativeString[3] = value.Length;
        }

        /// <summary>A native client object (72 bytes) whose base shares the CRemoteObjects' handle, as the C++ clients are made.</summary>
        private static long* ClientOf(CRemoteObjects* objects)
        {
            // Only the first word is set; the other 64 bytes are left as AllocHGlobal returns
            // them.
            long* client = (long*)Marshal.AllocHGlobal(72);
            *client = **(long**)objects;
            return client;
        }

        [Fact]
        public void NativeCallerReachesTheFourClientsOfAServerUrl()
        {
            long* url = stackalloc long[4], config = stackalloc long[4];
            Fill(url, services.Url);
            Fill(config, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fr.config"));
            CRemoteObjects objects, configured;
            Module1.CreateRemoteObjects(&objects, (NativeString*)url);
            // The second overload also takes fr.config as the channel configuration; its object
            // serves the recovery client below, and the first object serves the other three.
            Module1.CreateRemoteObjects(&configured, (NativeString*)url, (NativeString*)config);

            // The fixture's services answer 30.0, the version these clients are checked against.
            uint version = new ServiceVersion(30, 0).Full;
            Assert.Equal(version, Module1.GetImage((CRemoteImageImpl*)ClientOf(&objects)).GetServiceInfo().FullServiceVersion);
            Assert.Equal(version, Module1.GetRegistry((CRemoteRegistryImpl*)ClientOf(&objects)).GetServiceInfo().FullServiceVersion);
            Assert.Equal(version, Module1.GetFileTransfer((CRemoteFileTransferImpl*)ClientOf(&objects)).GetServiceInfo().FullServiceVersion);
            Assert.Equal(version, Module1.GetRecovery((CRemoteRecoveryImpl*)ClientOf(&configured)).GetServiceInfo().FullServiceVersion);
        }

        /// <summary>
        /// An image service whose info reports major 29, one below the version the client expects.
        /// </summary>
        public class OlderImageService : ImageService
        {
            public override ServiceInfo GetServiceInfo()
            {
                return new ServiceInfo { FullServiceVersion = new ServiceVersion(29, 0).Full };
            }
        }

        [Fact]
        public void ErrorOfAClientReachesTheNativeCaller()
        {
            string url = "http://127.0.0.1:" + FrServicesFixture.FreePort();
            // A WCF host of its own, on another free port, serves only ImageService and answers
            // from OlderImageService.
            var host = new System.ServiceModel.ServiceHost(typeof(OlderImageService));
            host.AddServiceEndpoint(typeof(IImageService), new BasicHttpBinding(), url + "/ImageService");
            host.Open();
            try
            {
                long* nativeUrl = stackalloc long[4];
                Fill(nativeUrl, url);
                CRemoteObjects objects;
                Module1.CreateRemoteObjects(&objects, (NativeString*)nativeUrl);
                Exception error = null;
                // On failure GetImage answers null and hands the exception back through error
                // instead of throwing.
                Assert.Null(Module1.GetImage((CRemoteImageImpl*)ClientOf(&objects), ref error));
                Assert.Contains("ImageService answers version 29.0, the client was built for 30.0", Assert.IsType<InvalidOperationException>(error).Message);
            }
            finally
            {
                // The host is closed in finally, so it is released even if an assert fails.
                host.Close();
            }
        }
    }
}
