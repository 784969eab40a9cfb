/*
 * Logs unhandled exceptions of the process's default AppDomain. The constructor enumerates the
 * runtime's AppDomains through a COM runtime host, then subscribes to the default domain's
 * UnhandledException event, or writes a debug note if none is found. The enumeration is a lazy
 * iterator, so the COM object is created on the first MoveNext and released in its finally block
 * once FirstOrDefault stops iterating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AppComponents.Logging;

namespace AppComponents.Error
{
    public class UnhandledExceptionLogger : MarshalByRefObject
    {
        private const string s_guid = "CB2F6723-AB3A-11D2-9C40-00C04FA30A3E";
        private readonly ILog _logger;

        public UnhandledExceptionLogger(ILog logger)
        {
            var app = EnumerateAppDomains().FirstOrDefault(appDomain => appDomain.IsDefaultAppDomain());
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            if (app != null)
            {
                app.UnhandledException += LogError;
            }
            else
            {
                _logger.Debug("Unhandled exception handler for default AppDomain not registered");
            }
        }

        private void LogError(object sender, UnhandledExceptionEventArgs e)
        {
            // Only Exception objects are logged, and any other thrown object is ignored.
            if (e.ExceptionObject is Exception exception)
                _logger.Error(exception.ToString());
        }

        private IEnumerable<AppDomain> EnumerateAppDomains()
        {
            IntPtr handle = IntPtr.Zero;
            Mscoree.ICorRuntimeHost runtimeHost = null;
            try
            {
                // Creates the COM object registered under s_guid, and yields nothing if it cannot
                // be cast to ICorRuntimeHost.
                if (Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(s_guid))) is Mscoree.ICorRuntimeHost host)
                {
                    runtimeHost = host;
                    runtimeHost.EnumDomains(out handle);

                    object domain = null;
                    do
                    {
                        runtimeHost.NextDomain(handle, out domain);
                        yield return (AppDomain)domain;
                    } while (domain != null);
                    domain = null;
                }
            }
            finally
            {
                if (runtimeHost != null)
                {
                    if (handle != IntPtr.Zero)
                    {
                        // The enumeration handle is closed only if EnumDomains produced one, and
                        // then the COM reference is released.
                        runtimeHost.CloseEnum(handle);
                    }
                    Marshal.ReleaseComObject(runtimeHost);
                }
            }
        }
    }
}
