using galsafen.fw.comm;
using System;
using System.Linq;

namespace galsafen.db.fr
{
    public class RemoteImage : IDisposable, IImage, IRemoteObject
    {
		#region Private Members
		private bool mockOnly;
		private IImageService imageProxy = null;
        private IImage imageMock = null;
		private ServiceVersion expectedServiceVersion;
		#endregion Private Members

		public RemoteImage() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="imageProxy">IImageService</param>
        /// <param name="expectedServiceVersion">ServiceVersion</param>
        public RemoteImage(IImageService imageProxy,
			ServiceVersion expectedServiceVersion)
        {
            this.imageProxy = imageProxy;
			this.expectedServiceVersion = expectedServiceVersion;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="imageMock">IImage</param>
        /// <param name="expectedServiceVersion">ServiceVersion</param>
        public RemoteImage(ImageMock imageMock,
			ServiceVersion expectedServiceVersion)
        {
            this.imageMock = imageMock;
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
        private void LogFaultException(string methodName, System.ServiceModel.FaultException<ImageServiceFault> fe)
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
            var logger = fw.comm.LogManager.GetClientLogger("xv.db.fr.RemoteImage", "fr client");
            var methodNameExt = methodName;
            if (!string.IsNullOrEmpty(faultLabel))
            {
                methodNameExt += " - " + faultLabel;
            }
            logger.Error(methodNameExt + ": " + messageExt);
        }

        #endregion Private methods

        #region IImage members 

        /// <summary>
        /// Get information about the service
        /// </summary>
        /// <returns>info about the service</returns> 
        public ServiceInfo GetServiceInfo()
        {
            try
            {
                return mockOnly ? imageMock.GetServiceInfo() : imageProxy.GetServiceInfo();
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Load an image into the image-cache in the service.
        /// </summary>
        /// <param name="imageGuid">Used to identify this FR-image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        public void Load(string imageGuid, string databaseGuid)
        {
            try
            {
                if (mockOnly)
                {
                    imageMock.Load(imageGuid, databaseGuid);
                }
                else
                {
                    imageProxy.Load(imageGuid, databaseGuid);
                }
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get image document properties from imageGuid.
        /// </summary>
        /// <param name="imageGuid">Unique identifier for image.</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="name">Image name from image document properties.</param>
        /// <param name="author">Author of the image from image document properties.</param>
        /// <param name="company">Company where the image was acquired from image document properties</param>
        /// <param name="time">Date the image was acquired from image document properties. The date/time is a string of this format "yyyymmddhhmmss"</param>
        /// <param name="productName">Name of the product used to acquire the image from image document properties (ProductName).</param>
        /// <param name="productVersion">Version of the product used to acquire the image from image document properties (ProdcutVersion).</param>
        /// <param name="buildNumber">Build number of the product version used to acquire the image from image document properties (BuildNumber).</param>
        public int GetDocumentProperties(string imageGuid, string databaseGuid, ref string name, ref string author, ref string company, ref long time, ref string productName, ref string productVersion, ref int buildNumber)
        {
            try
            {
                return mockOnly ?
                  imageMock.GetDocumentProperties(imageGuid, databaseGuid, ref name, ref author, ref company, ref time, ref productName, ref productVersion, ref buildNumber) :
                  imageProxy.GetDocumentProperties(imageGuid, databaseGuid, ref name, ref author, ref company, ref time, ref productName, ref productVersion, ref buildNumber);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get image slide properties from imageGuid.
        /// </summary>
        /// <param name="imageGuid">Unique identifier for image.</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="specimen">Specimen name from image slide properties.</param>
        /// <param name="species">Species of the specimen from image slide properties.</param>
        /// <param name="tissue">Tissue type from image slide properties.</param>
        /// <param name="preparation">Preparation technique used for image slide properties.</param>
        /// <param name="staining">Staining technique used for image slide properties.</param>
        /// <param name="slideInfo">User notes about this image slide properties.</param>
        /// <param name="slideName">Image slide name from image slide properties.</param>
        public int GetSlideProperties(string imageGuid, string databaseGuid, ref string specimen, ref string species, ref string tissue, ref string preparation, ref string staining, ref string slideInfo, ref string slideName)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetSlideProperties(imageGuid, databaseGuid, ref specimen, ref species, ref tissue, ref preparation, ref staining, ref slideInfo, ref slideName) :
                    imageProxy.GetSlideProperties(imageGuid, databaseGuid, ref specimen, ref species, ref tissue, ref preparation, ref staining, ref slideInfo, ref slideName);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Check if a stack is visible.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public bool GetStackVisibility(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackVisibility(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetStackVisibility(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the stack's blend-mode
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public int GetStackBlendMode(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackBlendMode(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetStackBlendMode(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the stack's transparency
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public double GetStackTransparency(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackTransparency(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetStackTransparency(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the name of a stack
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public string GetStackName(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackName(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetStackName(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the type of a stack
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public int GetStackType(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackType(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetStackType(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the thumbnail as a jpeg in a byte array.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public byte[] GetThumbnail(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetThumbnail(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetThumbnail(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get a blob (ICC, EXIF) in a byte array.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="blobId">Identifier for the blob</param>
        /// <param name="version">Version of the blob.</param>
        public byte[] GetBlob(string imageGuid, string databaseGuid, int stackId, int blobId, ref uint version)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetBlob(imageGuid, databaseGuid, stackId, blobId, ref version) :
                    imageProxy.GetBlob(imageGuid, databaseGuid, stackId, blobId, ref version);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the images first channel identifier and the total number of channels for a sample.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        /// <param name="channelId">Address to an integer in which to write the pointer to the first channel.</param>
        /// <param name="channelCount">Address to an integer in which to write the pointer to the number of channels.</param>
        public int GetFirstChannelIdAndCount(string imageGuid, string databaseGuid, int stackId, int sampleId, ref int channelId, ref int channelCount)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetFirstChannelIdAndCount(imageGuid, databaseGuid, stackId, sampleId, ref channelId, ref channelCount) :
                    imageProxy.GetFirstChannelIdAndCount(imageGuid, databaseGuid, stackId, sampleId, ref channelId, ref channelCount);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Check if a channel is visible.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="channelId">Identifier for the channel.</param>
        public bool GetChannelVisibility(string imageGuid, string databaseGuid, int stackId, int channelId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetChannelVisibility(imageGuid, databaseGuid, stackId, channelId) :
                    imageProxy.GetChannelVisibility(imageGuid, databaseGuid, stackId, channelId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the intensity limit-values in the order: [low data value, high data value, low limit value, high limit value]
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="channelId">Identifier for the channel.</param>
        public double[] GetChannelLimits(string imageGuid, string databaseGuid, int stackId, int channelId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetChannelLimits(imageGuid, databaseGuid, stackId, channelId) :
                    imageProxy.GetChannelLimits(imageGuid, databaseGuid, stackId, channelId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the color to use for the channel in RGB-format.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="channelId">Identifier for the channel.</param>
        public byte[] GetChannelColor(string imageGuid, string databaseGuid, int stackId, int channelId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetChannelColor(imageGuid, databaseGuid, stackId, channelId) :
                    imageProxy.GetChannelColor(imageGuid, databaseGuid, stackId, channelId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the channel name.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="channelId">Identifier for the channel.</param>
        public string GetChannelName(string imageGuid, string databaseGuid, int stackId, int channelId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetChannelName(imageGuid, databaseGuid, stackId, channelId) :
                    imageProxy.GetChannelName(imageGuid, databaseGuid, stackId, channelId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the array of all stackids in the image. Identifier for the stack.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        public int[] GetStackIds(string imageGuid, string databaseGuid)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetStackIds(imageGuid, databaseGuid) :
                    imageProxy.GetStackIds(imageGuid, databaseGuid);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get an array of samples in this stack. Identifier for the stack.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        public int[] GetSampleIds(string imageGuid, string databaseGuid, int stackId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetSampleIds(imageGuid, databaseGuid, stackId) :
                    imageProxy.GetSampleIds(imageGuid, databaseGuid, stackId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the dimension count.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int GetDimensionCount(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetDimensionCount(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetDimensionCount(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the dimension meanings.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetDimensionMeanings(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetDimensionMeanings(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetDimensionMeanings(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the dimension value for the given frame.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        /// <param name="meaning">Returns value for the pointed-to meaning</param>
        /// <param name="frameIndex">Index into the sample frame identified using sampleId and meaning.</param>
        /// <param name="unit">The unit for the value. Ignored if Same as internal image unit.</param>
        public double GetDimensionValue(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, int[] frameIndex, ref string unit)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetDimensionValue(imageGuid, databaseGuid, stackId, sampleId, meaning, frameIndex, ref unit) :
                    imageProxy.GetDimensionValue(imageGuid, databaseGuid, stackId, sampleId, meaning, frameIndex, ref unit);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Returns offset, scale and unit from the given sample and meaning. Applied as: val = offset + scale * coord. Useful for the z-dimension.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        /// <param name="meaning">Returns value for the pointed-to meaning</param>
        /// <param name="offset">Address to the calibration-offset for this dimension.</param>
        /// <param name="scale">Address to the calibration-scale for this dimension.</param>
        /// <param name="unit">For the calibration-unit for this dimension.</param>
        public void GetDimensionCalibration(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, ref double offset, ref double scale, ref string unit)
        {
            try
            {
                if (mockOnly)
                {
                    imageMock.GetDimensionCalibration(imageGuid, databaseGuid, stackId, sampleId, meaning, ref offset, ref scale, ref unit);
                }
                else
                {
                    imageProxy.GetDimensionCalibration(imageGuid, databaseGuid, stackId, sampleId, meaning, ref offset, ref scale, ref unit);
                }
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get an array of upper left and lower right sample coordinates.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetBoundary(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetBoundary(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get an array of upper left and lower right sample coordinates of the visible image-part.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetVisibleBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetVisibleBoundary(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetVisibleBoundary(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get an array of information related to the sample's pixels. Such as observation depth, pinhole size, etc...
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetPixelInfo(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetPixelInfo(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetPixelInfo(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the compression format.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int GetCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetCompressionFormat(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetCompressionFormat(imageGuid, databaseGuid, stackId, sampleId);

            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the highest pyramid level in the sample.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int GetMaxOrder(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetMaxOrder(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetMaxOrder(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the tile size.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetTileSize(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetTileSize(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetTileSize(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the tile origin.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public int[] GetTileOrigin(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetTileOrigin(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetTileOrigin(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get a tile from the tile-cache.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        /// <param name="index">Array of two numbers identifying the column and row in the pyramid-level</param>
        /// <param name="order">Index to the pyramid-level.</param>
        public byte[] GetTile(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetTile(imageGuid, databaseGuid, stackId, sampleId, index, order) :
                    imageProxy.GetTile(imageGuid, databaseGuid, stackId, sampleId, index, order);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get a tile from the tile-cache.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        /// <param name="index">Array of two numbers identifying the column and row in the pyramid-level</param>
        /// <param name="order">Index to the pyramid-level.</param>
        /// <param name="format">The compression format for the tile</param>
        public byte[] GetTileWithCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order, int format)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetTileWithCompressionFormat(imageGuid, databaseGuid, stackId, sampleId, index, order, format) :
                    imageProxy.GetTileWithCompressionFormat(imageGuid, databaseGuid, stackId, sampleId, index, order, format);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the macro image in the format RGB24, width & height chosen by service.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        public byte[] GetMacroImage(string imageGuid, string databaseGuid)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetMacroImage(imageGuid, databaseGuid) :
                    imageProxy.GetMacroImage(imageGuid, databaseGuid);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the canvas size.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        public int[] GetCanvasSize(string imageGuid, string databaseGuid)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetCanvasSize(imageGuid, databaseGuid) :
                    imageProxy.GetCanvasSize(imageGuid, databaseGuid);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get calibration of scanner-stage coordinate system, offset, scale and unit are set for both axes.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="offsetX">X offset</param>
        /// <param name="scaleX">X scale</param>
        /// <param name="unitX">X unit</param>
        /// <param name="offsetY">Y offset</param>
        /// <param name="scaleY">Y scale</param>
        /// <param name="unitY">Y unit</param>
        public void GetCanvasCalibration(string imageGuid, string databaseGuid, ref double offsetX, ref double scaleX, ref string unitX, ref double offsetY, ref double scaleY, ref string unitY)
        {
            try
            {
                if (mockOnly)
                {
                    imageMock.GetCanvasCalibration(imageGuid, databaseGuid, ref offsetX, ref scaleX, ref unitX,
                        ref offsetY, ref scaleY, ref unitY);
                }
                else
                {
                    imageProxy.GetCanvasCalibration(imageGuid, databaseGuid, ref offsetX, ref scaleX, ref unitX,
                        ref offsetY, ref scaleY, ref unitY);
                }

            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get the background, R, G, B & A = luminance & alpha.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public byte[] GetBackground(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                    imageMock.GetBackground(imageGuid, databaseGuid, stackId, sampleId) :
                    imageProxy.GetBackground(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        /// Get background color components: [R, G, B, A] (float) where 0 &lt;= x &lt;= 1.
        /// </summary>
        /// <param name="imageGuid">Used to identify the FR image</param>
        /// <param name="databaseGuid">GUID of the DB</param>
        /// <param name="stackId">Identifier for the stack.</param>
        /// <param name="sampleId">Identifier for the sample.</param>
        public double[] GetBackgroundComponents(string imageGuid, string databaseGuid, int stackId, int sampleId)
        {
            try
            {
                return mockOnly ?
                imageMock.GetBackgroundComponents(imageGuid, databaseGuid, stackId, sampleId) :
                imageProxy.GetBackgroundComponents(imageGuid, databaseGuid, stackId, sampleId);
            }
            catch (System.ServiceModel.FaultException<ImageServiceFault> fe)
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
        #endregion IImage members
        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (imageProxy != null)
                    {
                        ConfigurableChannelCreator<IImageService>.DisposeChannel(imageProxy);
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable Support
    }
}
