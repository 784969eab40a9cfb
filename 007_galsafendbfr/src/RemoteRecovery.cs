using galsafen.fw.comm;
using System;

namespace galsafen.db.fr
{
    public class RemoteRecovery : IDisposable, IRecovery, IRemoteObject
    {
        #region Private Members
        private bool mockOnly;
        private IRecoveryService RecoveryProxy = null;
        private IRecovery RecoveryMock = null;
		private ServiceVersion expectedServiceVersion;
		private bool disposedValue = false; // To detect redundant calls
		#endregion Private Members

		public RemoteRecovery() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="RecoveryProxy">IRecoveryService</param>
        /// <param name="expectedServiceVersion">ServiceVersion</param>
        public RemoteRecovery(IRecoveryService RecoveryProxy,
			ServiceVersion expectedServiceVersion)
        {
            this.RecoveryProxy = RecoveryProxy;
			this.expectedServiceVersion = expectedServiceVersion;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="RecoveryMock">IRecovery</param>
        /// <param name="expectedServiceVersion">ServiceVersion</param>
        public RemoteRecovery(RecoveryMock RecoveryMock,
			ServiceVersion expectedServiceVersion)
        {
            this.RecoveryMock = RecoveryMock;
            this.expectedServiceVersion = expectedServiceVersion;
            mockOnly = true;
        }

        #region IRemoteObject
        /// <summary>
        /// Get the service versions that was used to build this client-executable.
        /// </summary>
        /// <returns>the version of the service contract used to build the client</returns> 
        public ServiceVersion GetExpectedServiceVersion()
		{
			return expectedServiceVersion;
        }
        #endregion IRemoteObject
        #region Private methods
        /// <summary>
        /// Log a FaultException that was caught at a proxy call
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="fe"></param>
        private void LogFaultException(string methodName, System.ServiceModel.FaultException<RecoveryServiceFault> fe)
        {
            LogAnyException(methodName, fe.Detail.Message, "Caught fault exception", fe.Detail.IWS_Code.ToString(), "IWS-Code");
        }

        /// <summary>
        /// Log a Exception that was caught at a proxy call
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="ex"></param>
        private void LogException(string methodName, System.Exception ex)
        {
            LogAnyException(methodName, ex.Message, "Caught exception", null, null);
        }

        /// <summary>
        /// Log an error
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="message"></param>
        /// <param name="faultLabel"></param>
        /// <param name="code"></param>
        /// <param name="specialCodeLabel"></param>
        private void LogAnyException(string methodName,
            string message, string faultLabel, string code, string specialCodeLabel)
        {
            var messageExt = message;
            if (!string.IsNullOrEmpty(code))
            {
                var specialCodeLabelChecked = string.IsNullOrEmpty(specialCodeLabel) ? "Code" : specialCodeLabel;
                messageExt += " - " + specialCodeLabelChecked + ": " + code;
            }
            var logger = fw.comm.LogManager.GetClientLogger("xv.db.fr.RemoteRecovery", "fr client");
            var methodNameExt = methodName;
            if (!string.IsNullOrEmpty(faultLabel))
            {
                methodNameExt += " - " + faultLabel;
            }
            logger.Error(methodNameExt + ": " + messageExt);
        }

        #endregion Private methods

        #region IRecovery members
        /// <summary>
        /// Get information about the service
        /// </summary>
        /// <returns>info about the service</returns> 
        public ServiceInfo GetServiceInfo()
        {
            try
            {
                return mockOnly ? RecoveryMock.GetServiceInfo() : RecoveryProxy.GetServiceInfo();
            }
            catch (System.ServiceModel.FaultException<RecoveryServiceFault> fe)
            {
                LogFaultException(System.Reflection.MethodInfo.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception e)
            {
                LogException(System.Reflection.MethodInfo.GetCurrentMethod().Name, e);
                throw;
            }
        }

        
        public int StartRebuild()
        {
            try
            {
                return mockOnly ? RecoveryMock.StartRebuild() : RecoveryProxy.StartRebuild();
            }
            catch (System.ServiceModel.FaultException<RecoveryServiceFault> fe)
            {
                LogFaultException(System.Reflection.MethodInfo.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception e)
            {
                LogException(System.Reflection.MethodInfo.GetCurrentMethod().Name, e);
                throw;
            }
        }

        /// <summary>
        /// MethodInfoDescr
        /// r 
        /// 0 : Success
        /// x : Failed. Value returned is the error-value.
        /// }
        /// </summary>
        public int StopRebuild()
        {
            try
            {
                return mockOnly ? RecoveryMock.StopRebuild() : RecoveryProxy.StopRebuild();
            }
            catch (System.ServiceModel.FaultException<RecoveryServiceFault> fe)
            {
                LogFaultException(System.Reflection.MethodInfo.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception e)
            {
                LogException(System.Reflection.MethodInfo.GetCurrentMethod().Name, e);
                throw;
            }
        }

        /// <summary>
        /// MethodInfoDescr
        ///  - Arguments
        ///  	out_entryProgress - [OUT::Value] - Current progress of the entry rebuild action
        ///  	out_totalEntries - [OUT::Value] - Total number of entries in this rebuild job
        ///  	out_volumeProgress - [OUT::Value] - Current progress of the volume rebuild action
        ///  	out_totalVolumes - [OUT::Value] - Total number of volumes in this rebuild job
        ///  - Return values
        ///  	== 0 - No errors occurred - Value for progress not modified, if so it is undefined
        ///  	 &lt; 0 - Value for progress maybe wrong or undefined (except for RE_PROGRESS_UPDATING)
        ///  	 &lt; 0 - Defines the error:
        ///  	 == RE_PROGRESS_DONE - rebuild operation not running
        ///  	 == RE_PROGRESS_UPDATING - rebuild operation updating values - in_progress values have to be re-read
        ///  	 &lt;  RE_PROGRESS_UPDATING - Unspecified Error
        /// </summary>
        public int GetRebuildProgress(ref int entryProgress, ref int totalEntries, ref int volumeProgress, ref int totalVolumes)
        {
            try
            {
                return mockOnly ? 
                    this.RecoveryMock.GetRebuildProgress(ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes) : 
                    this.RecoveryProxy.GetRebuildProgress(ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes);
            }
            catch (System.ServiceModel.FaultException<RecoveryServiceFault> fe)
            {
                LogFaultException(System.Reflection.MethodInfo.GetCurrentMethod().Name, fe);
                throw;
            }
            catch (Exception e)
            {
                LogException(System.Reflection.MethodInfo.GetCurrentMethod().Name, e);
                throw;
            }
        }
        #endregion IRecovery members

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (RecoveryProxy != null)
                    {
                        ConfigurableChannelCreator<IRecoveryService>.DisposeChannel(RecoveryProxy);
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
