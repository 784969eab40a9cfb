/*
 * Wraps the registry service so that every IRegistry call is forwarded either to an
 * IRegistryService channel proxy or to an in-process IRegistry mock. The mockOnly flag, fixed at
 * construction, chooses which one. Each public method has the same shape: one conditional forward,
 * whose result and ref arguments come back unchanged, then two catches. A catch for
 * FaultException<RegistryServiceFault> logs the fault's message and IWS code, and a catch-all logs
 * the exception message. Both rethrow, so callers still receive the original exception. The
 * expected service version is only stored and handed out through IRemoteObject. Dispose closes the
 * proxy channel once and leaves a mock untouched.
 */
using System;
using System.ServiceModel;
using System.Reflection;
using galsafen.fw.comm;


namespace galsafen.db.fr
{
    //****************************************************************************************
    // Class RemoteRegistry

    public class RemoteRegistry : IDisposable, IRegistry, IRemoteObject
    {
        /// <summary>
        /// Defaults to false and is set only by the mock constructor. While it is false, every call
        /// goes to RegistryProxy.
        /// </summary>
        private bool mockOnly;  // separated from 'mock == null' to enable a testcase with a non-working 'RegistyProxy'

        /// <summary>
        /// Owned by this object: Dispose closes it through ConfigurableChannelCreator.
        /// </summary>
        private IRegistryService RegistryProxy = null;
        private IRegistry RegistryMock = null;
        private ServiceVersion expectedServiceVersion = null;



        /// <summary>
        /// Leaves both targets null and mockOnly false, and GetExpectedServiceVersion then returns
        /// null.
        /// </summary>
        public RemoteRegistry()
        {
        }

        /// <summary>
        /// Keeps the proxy reference without opening or checking it.
        /// </summary>
        public RemoteRegistry(IRegistryService RegistryProxy, ServiceVersion expectedServiceVersion)
        {
            this.RegistryProxy = RegistryProxy;
            this.expectedServiceVersion = expectedServiceVersion;
        }

        /// <summary>
        /// The parameter type is RegistryMock, but it is stored in an IRegistry field.
        /// RegistryProxy stays null, and only the flag below selects the mock.
        /// </summary>
        public RemoteRegistry(RegistryMock RegistryMock, ServiceVersion expectedServiceVersion)
        {
            this.RegistryMock = RegistryMock;
            this.expectedServiceVersion = expectedServiceVersion;

            this.mockOnly = true;
        }

        /// <summary>
        /// Returns the version given at construction; this class never compares it with
        /// GetServiceInfo.
        /// </summary>
        public ServiceVersion GetExpectedServiceVersion() { return expectedServiceVersion; }

        /// <summary>
        /// Uses the fault's Detail, not the exception's own Message, and labels the code
        /// "IWS-Code".
        /// </summary>
        private void LogFaultException(string methodName, FaultException<RegistryServiceFault> fe)
        {
            LogAnyException(methodName, fe.Detail.Message, "Caught fault exception", fe.Detail.IWS_Code.ToString(), "IWS-Code");
        }

        /// <summary>
        /// Passes no code, so the logged line has no code suffix.
        /// </summary>
        private void LogException(string methodName, Exception ex)
        {
            LogAnyException(methodName, ex.Message, "Caught exception", null, null);
        }

        // if an error is detected:
        // log the error
        private void LogAnyException(string methodName, string message, string faultLabel, string code, string specialCodeLabel)
        {
            // Example: message "not found", code "7" and label "IWS-Code" give "not found -
            // IWS-Code: 7".
            string errorMessage = message;
            if (!string.IsNullOrEmpty(code))
            {
                // When a code is present but its label is empty, the generic label "Code" is used.
                errorMessage += " - "
                                + ((string.IsNullOrEmpty(specialCodeLabel)) ? "Code" : specialCodeLabel)
                                + ": " + code;
            }

            // The logger is fetched on every call with fixed category strings.
            ClientLogger log = LogManager.GetClientLogger("galsafen.db.fr.RemoteRegistry", "fr client");
            string severity = methodName;
            if (!string.IsNullOrEmpty(faultLabel))
            {
                severity += " - " + faultLabel;
            }
            // Combined example: "RemoveImage - Caught fault exception: not found - IWS-Code: 7". A
            // plain exception gives "RemoveImage - Caught exception: <message>".
            log.Error(severity + ": " + errorMessage);
        }

        //************************************************************************************
        // 2012-08-06 working first implementation of the 'fr'-protocol

        // [type opm] DB_API int GetServiceInfo (ref ServiceInfo srvinfo);
        public galsafen.fw.comm.ServiceInfo GetServiceInfo()
        {
            try
            {
                // The choice is made per call from mockOnly. A mock's exceptions pass through the
                // same catches.
                return (mockOnly
                       ? RegistryMock.GetServiceInfo()
                       : RegistryProxy.GetServiceInfo());
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                // GetCurrentMethod().Name yields the enclosing method's name, here
                // "GetServiceInfo", which becomes the prefix of the log line.
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                // A bare throw rethrows the same exception with its stack trace. Callers must
                // therefore handle the fault themselves, since logging does not swallow it.
                throw;
            }
            catch (Exception ex)
            {
                // This catch must follow the typed one: FaultException<T> derives from Exception,
                // and C# rejects a specific catch placed after a general one.
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RegisterDatabase
        //      (
        //      in Char8 databaseGuid[]
        //      );
        public int RegisterDatabase(string databaseGuid)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.RegisterDatabase(databaseGuid)
                       : RegistryProxy.RegisterDatabase(databaseGuid));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int IsDatabaseRegistered
        //      (
        //      in Char8 databaseGuid[]
        //      out Boolean isRegistered
        //      );
        public int IsDatabaseRegistered(string databaseGuid, ref bool isRegistered)
        {
            try
            {
                // isRegistered is passed by ref to whichever target is chosen, so its output
                // reaches the caller directly.
                return (mockOnly
                       ? RegistryMock.IsDatabaseRegistered(databaseGuid, ref isRegistered)
                       : RegistryProxy.IsDatabaseRegistered(databaseGuid, ref isRegistered));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int UnregisterDatabase
        //      (
        //      in Char8 databaseGuid[]
        //      );
        public int UnregisterDatabase(string databaseGuid)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.UnregisterDatabase(databaseGuid)
                       : RegistryProxy.UnregisterDatabase(databaseGuid));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RemoveAllEntriesFromDatabase
        //      (
        //      in Char8 databaseGuid[]
        //      );
        public int RemoveAllEntriesFromDatabase(string databaseGuid)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.RemoveAllEntriesFromDatabase(databaseGuid)
                       : RegistryProxy.RemoveAllEntriesFromDatabase(databaseGuid));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int CreateEntry
        //      (
        //      in Char8 databaseGuid[]
        //      inout Char8 entryGuid[]
        //      in StringUTF8 entryName
        //      in StringANSI entryType
        //      );
        public int CreateEntry(string databaseGuid, ref string entryGuid, string entryName, string entryType)
        {
            try
            {
                // entryGuid is in and out: the caller's value is handed on, and any value the
                // service writes back replaces it in the caller's variable.
                return (mockOnly
                       ? RegistryMock.CreateEntry(databaseGuid, ref entryGuid, entryName, entryType)
                       : RegistryProxy.CreateEntry(databaseGuid, ref entryGuid, entryName, entryType));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int CreateEntryForVolume
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 volumeGuid[]
        //      inout Char8 entryGuid[]
        //      in StringUTF8 entryName
        //      in StringANSI entryType
        //      );
        public int CreateEntryForVolume(string databaseGuid, string volumeGuid, ref string entryGuid, string entryName, string entryType)
        {
            try
            {
                // Like CreateEntry, but with an extra volumeGuid passed before the ref entryGuid.
                return (mockOnly
                       ? RegistryMock.CreateEntryForVolume(databaseGuid, volumeGuid, ref entryGuid, entryName, entryType)
                       : RegistryProxy.CreateEntryForVolume(databaseGuid, volumeGuid, ref entryGuid, entryName, entryType));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RegisterImage
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 imageGuid[]
        //      in StringUTF8 registrationData
        //      );
        public int RegisterImage(string databaseGuid, string imageGuid, string registrationData)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.RegisterImage(databaseGuid, imageGuid, registrationData)
                       : RegistryProxy.RegisterImage(databaseGuid, imageGuid, registrationData));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int IsWellKnownImageType
        //      (
        //      in FileSpecUTF16 imageFileName
        //      out Boolean isWellKnownType
        //      );
        public int IsWellKnownImageType(string imageFileName, ref bool isWellKnownType)
        {
            try
            {
                // Takes no database guid; only the file name and the ref result are forwarded.
                return (mockOnly
                       ? RegistryMock.IsWellKnownImageType(imageFileName, ref isWellKnownType)
                       : RegistryProxy.IsWellKnownImageType(imageFileName, ref isWellKnownType));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RemoveImage
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 imageGuid[]
        //      );
        public int RemoveImage(string databaseGuid, string imageGuid)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.RemoveImage(databaseGuid, imageGuid)
                       : RegistryProxy.RemoveImage(databaseGuid, imageGuid));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RegisterFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 referenceGuid[]
        //      in Char8 fileGuid[]
        //      in FileSpecUTF16 fileName
        //      in StringUTF8 registrationData
        //      );
        public int RegisterFile(string databaseGuid, string referenceGuid, string fileGuid, string fileName, string registrationData)
        {
            try
            {
                // All five strings are forwarded unchanged and unvalidated; any checking is left
                // to the target.
                return (mockOnly
                       ? RegistryMock.RegisterFile(databaseGuid, referenceGuid, fileGuid, fileName, registrationData)
                       : RegistryProxy.RegisterFile(databaseGuid, referenceGuid, fileGuid, fileName, registrationData));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        // [type opm] DB_API int RemoveFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 referenceGuid[]
        //      in Char8 fileGuid[]
        //      );
        public int RemoveFile(string databaseGuid, string referenceGuid, string fileGuid)
        {
            try
            {
                return (mockOnly
                       ? RegistryMock.RemoveFile(databaseGuid, referenceGuid, fileGuid)
                       : RegistryProxy.RemoveFile(databaseGuid, referenceGuid, fileGuid));
            }
            catch (FaultException<RegistryServiceFault> fe)
            {
                // Fault logging and rethrow work exactly as in the other methods, with
                // "RemoveFile" as the prefix.
                LogFaultException(MethodBase.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception ex)
            {
                LogException(MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        //------------------------------------------------------------------------------------------
        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // This guard makes a second Dispose call a no-op.
            if (!disposedValue)
            {
                // When disposing is false, nothing is released, but the object is still marked
                // disposed.
                if (disposing)
                {
                    // Null in mock mode and after the parameterless constructor; a mock is never
                    // disposed here.
                    if (RegistryProxy != null)
                    {
                        // Closing the channel goes through the shared channel creator rather than
                        // a direct call on the proxy.
                        ConfigurableChannelCreator<IRegistryService>.DisposeChannel(RegistryProxy);
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // The protected virtual overload lets subclasses add their own cleanup.
            Dispose(true);
        }
        #endregion
    }
}
