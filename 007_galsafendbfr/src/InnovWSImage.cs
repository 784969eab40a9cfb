/*
 * Declares one image-reading contract in two forms: IImage, a plain interface, and IImageService,
 * the WCF service contract. The operations of IImageService mirror those of IImage, and each also
 * names ImageServiceFault as its fault type. Apart from GetServiceInfo, every call names its image
 * by an imageGuid and databaseGuid pair, so no handle is kept between calls. Finer-grained calls
 * also take int stack, sample and channel ids. Single values and arrays come back as return
 * values. Grouped results, such as document, slide and calibration properties, come back through
 * ref parameters. Over WCF these are sent with the request and copied back from the reply.
 */
using System;
using System.ServiceModel;
using galsafen.fw.comm;            // for ServiceInfo

namespace galsafen.db.fr
{
    // *****************************************************************************************
    // image access components and contracts

    public interface IImage
    {
        /// <summary>
        /// Takes no image identifiers and returns the same ServiceInfo type that the other
        /// contracts in this namespace return.
        /// </summary>
        ServiceInfo GetServiceInfo();

        /// <summary>
        /// Returns nothing, so a caller can only learn of a failure through an exception.
        /// </summary>
        void Load(string imageGuid, string databaseGuid);

        // MetaData
        int GetDocumentProperties(string imageGuid, string databaseGuid,
                                        ref String name, ref String author, ref String company,
                                        ref Int64 time, ref String productName, ref String productVersion,
                                        ref int buildNumber);

        /// <summary>
        /// Besides the int return, seven strings are written back through ref. Because C# requires
        /// ref arguments to be definitely assigned, callers must initialise each string first, for
        /// example to null.
        /// </summary>
        int GetSlideProperties(string imageGuid, string databaseGuid,
                                     ref String specimen, ref String species, ref String tissue,
                                     ref String preparation, ref String staining, ref String slideInfo, ref String slideName);

        /// <summary>
        /// Returns the stack ids as an int array, while the stack-level calls below each take a
        /// single int stackId.
        /// </summary>
        int[] GetStackIds(string imageGuid, string databaseGuid);

        /// <summary>
        /// Stack attributes are read one per call, and each call uses the same three arguments:
        /// imageGuid, databaseGuid and stackId.
        /// </summary>
        Boolean GetStackVisibility(string imageGuid, string databaseGuid, int stackId);

        int GetStackBlendMode(string imageGuid, string databaseGuid, int stackId);

        double GetStackTransparency(string imageGuid, string databaseGuid, int stackId);

        string GetStackName(string imageGuid, string databaseGuid, int stackId);

        int GetStackType(string imageGuid, string databaseGuid, int stackId);

        /// <summary>
        /// Returns raw bytes, and the signature fixes no image format for them.
        /// </summary>
        byte[] GetThumbnail(string imageGuid, string databaseGuid, int stackId);

        /// <summary>
        /// version is both input and output: the caller's value goes in, and the callee may replace
        /// it alongside the returned bytes.
        /// </summary>
        byte[] GetBlob(string imageGuid, string databaseGuid, int stackId, int blobId, ref uint version);

        /// <summary>
        /// Sample ids are listed per stack. Dimension and pixel-buffer calls take both the stackId
        /// and a sampleId.
        /// </summary>
        int[] GetSampleIds(string imageGuid, string databaseGuid, int stackId);

        /// <summary>
        /// Delivers two values through ref, channelId and channelCount, in addition to its int
        /// return.
        /// </summary>
        int GetFirstChannelIdAndCount(string imageGuid, string databaseGuid, int stackId, int sampleId, ref int channelId, ref int channelCount);

        /// <summary>
        /// The channel calls take stackId and channelId but no sampleId, so a channel is addressed
        /// within its stack.
        /// </summary>
        bool GetChannelVisibility(string imageGuid, string databaseGuid, int stackId, int channelId);

        /// <summary>
        /// Returns a double array whose length the signature does not fix.
        /// </summary>
        double[] GetChannelLimits(string imageGuid, string databaseGuid, int stackId, int channelId);

        /// <summary>
        /// The colour comes back as a byte array, not as a typed value.
        /// </summary>
        byte[] GetChannelColor(string imageGuid, string databaseGuid, int stackId, int channelId);

        string GetChannelName(string imageGuid, string databaseGuid, int stackId, int channelId);

        // Dims
        int GetDimensionCount(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// Returns int codes. GetDimensionValue and GetDimensionCalibration each take a single int
        /// meaning argument.
        /// </summary>
        int[] GetDimensionMeanings(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// frameIndex is passed as an int array. The unit string is written back through ref next
        /// to the double result.
        /// </summary>
        double GetDimensionValue(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, int[] frameIndex, ref String unit);

        /// <summary>
        /// A void method that delivers offset, scale and unit only through its three ref
        /// parameters.
        /// </summary>
        void GetDimensionCalibration(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, ref double offset, ref double scale, ref string unit);

        // Get PixelBuffer info
        int[] GetBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// Takes the same arguments as GetBoundary, and both return int arrays.
        /// </summary>
        int[] GetVisibleBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId);

        int[] GetPixelInfo(string imageGuid, string databaseGuid, int stackId, int sampleId);

        int GetCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId);

        int GetMaxOrder(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// Tile size and origin come back as int arrays, the same type as the index array that
        /// GetTile takes.
        /// </summary>
        int[] GetTileSize(string imageGuid, string databaseGuid, int stackId, int sampleId);

        int[] GetTileOrigin(string imageGuid, string databaseGuid, int stackId, int sampleId);

        // Get Tile raw data
        byte[] GetTile(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order);

        // Get Tile raw data
        byte[] GetTileWithCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order, int format);

        /// <summary>
        /// Takes only the two guids, so it works per image, not per stack or sample.
        /// </summary>
        byte[] GetMacroImage(string imageGuid, string databaseGuid);

        /// <summary>
        /// The canvas calls are also image-wide; the size comes back as an int array.
        /// </summary>
        int[] GetCanvasSize(string imageGuid, string databaseGuid);

        /// <summary>
        /// Six ref outputs, in order: offset, scale and unit for X, then the same three for Y.
        /// </summary>
        void GetCanvasCalibration(string imageGuid, string databaseGuid,
                                ref double offsetX, ref double scaleX, ref string unitX,
                                ref double offsetY, ref double scaleY, ref string unitY);

        //================================ Retrieval functions: Channelslider ================================

        byte[] GetBackground(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// Uses the same key as GetBackground but returns doubles instead of raw bytes.
        /// </summary>
        double[] GetBackgroundComponents(string imageGuid, string databaseGuid, int stackId, int sampleId);
    }

    /// <summary>
    /// Only this interface carries the WCF attributes. A failure the service raises as
    /// FaultException&lt;ImageServiceFault&gt; reaches the client typed; any other failure arrives
    /// as a general fault.
    /// </summary>
    [ServiceContract]
    public interface IImageService
    {
        // [type opm] DB_API int GetServiceInfo (ref ServiceInfo srvinfo);
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        ServiceInfo GetServiceInfo();

        // DB_API int xws_Image_Open (in XWS_Image* id, in int accessMode, in int fileComplete);
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        void Load(string imageGuid, string databaseGuid);

        // MetaData
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetDocumentProperties(string imageGuid, string databaseGuid,
                                        ref String name, ref String author, ref String company,
                                        ref Int64 time, ref String productName, ref String productVersion,
                                        ref int buildNumber);

        /// <summary>
        /// All seven ref strings travel to the service with the request and return in the reply, so
        /// their incoming values cross the wire as well.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetSlideProperties(string imageGuid, string databaseGuid,
                                     ref String specimen, ref String species, ref String tissue,
                                     ref String preparation, ref String staining, ref String slideInfo, ref String slideName);

        // Stack data
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetStackIds(string imageGuid, string databaseGuid);

        /// <summary>
        /// Each of the five stack attributes is a separate operation, so reading all of them costs
        /// five request-reply exchanges.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        Boolean GetStackVisibility(string imageGuid, string databaseGuid, int stackId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetStackBlendMode(string imageGuid, string databaseGuid, int stackId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        double GetStackTransparency(string imageGuid, string databaseGuid, int stackId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        string GetStackName(string imageGuid, string databaseGuid, int stackId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetStackType(string imageGuid, string databaseGuid, int stackId);


        /// <summary>
        /// A byte[] result is returned whole inside one reply message, so its size is bounded by
        /// the message limits of the binding.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetThumbnail(string imageGuid, string databaseGuid, int stackId);

        /// <summary>
        /// version crosses the wire in both directions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetBlob(string imageGuid, string databaseGuid, int stackId, int blobId, ref uint version);

        // Layer data
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetSampleIds(string imageGuid, string databaseGuid, int stackId);

        /// <summary>
        /// The two ref ints come back in the reply message next to the int result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetFirstChannelIdAndCount(string imageGuid, string databaseGuid, int stackId, int sampleId, ref int channelId, ref int channelCount);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        bool GetChannelVisibility(string imageGuid, string databaseGuid, int stackId, int channelId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        double[] GetChannelLimits(string imageGuid, string databaseGuid, int stackId, int channelId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetChannelColor(string imageGuid, string databaseGuid, int stackId, int channelId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        string GetChannelName(string imageGuid, string databaseGuid, int stackId, int channelId);


        // Dims
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetDimensionCount(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetDimensionMeanings(string imageGuid, string databaseGuid, int stackId, int sampleId);

        /// <summary>
        /// The frameIndex array is serialized into every request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        double GetDimensionValue(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, int[] frameIndex, ref String unit);

        /// <summary>
        /// This is not a one-way operation: no IsOneWay flag is set, and its ref outputs need the
        /// reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        void GetDimensionCalibration(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, ref double offset, ref double scale, ref string unit);


        // Get PixelBuffer info
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetVisibleBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetPixelInfo(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int GetMaxOrder(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetTileSize(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetTileOrigin(string imageGuid, string databaseGuid, int stackId, int sampleId);

        // Get Tile raw data
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetTile(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order);

        // Get Tile raw data
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetTileWithCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order, int format);

        /// <summary>
        /// The macro image bytes arrive in a single reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetMacroImage(string imageGuid, string databaseGuid);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        int[] GetCanvasSize(string imageGuid, string databaseGuid);

        /// <summary>
        /// The reply carries all six ref values back to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        void GetCanvasCalibration(string imageGuid, string databaseGuid,
                                       ref double offsetX, ref double scaleX, ref string unitX,
                                       ref double offsetY, ref double scaleY, ref string unitY);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        byte[] GetBackground(string imageGuid, string databaseGuid, int stackId, int sampleId);

        [OperationContract]
        [FaultContract(typeof(ImageServiceFault))]
        double[] GetBackgroundComponents(string imageGuid, string databaseGuid, int stackId, int sampleId);
    }
}
