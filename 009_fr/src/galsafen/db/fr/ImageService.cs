/*
 * Answers service-info requests with a version built from the fixed numbers 30 and 0 and a host
 * build number read from the running assembly. The info object is built lazily on the first
 * request and reused afterwards. Every other operation calls its img* entry point of the native
 * image library (Module1) and turns the result into the contract's answer: strings and vectors
 * that the library fills, bytes through a buffer provider whose CreateBuffer callback fills a
 * BufferMap entry, and a failed result as an ImageServiceFault carrying the library's IWS code.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
    public class ImageService : IImageService
    {
        private ServiceInfo m_serviceInfo;

        public ImageService()
        {
        }


        /// <summary>
        /// Returns some basic information about the service.
        /// </summary>
        public virtual ServiceInfo GetServiceInfo()
        {
            // The first call builds the info and later calls return the same cached instance.
            if( m_serviceInfo == null )
                InitServiceInfo();

            return m_serviceInfo;
        }

        /// <summary>
        /// Opens the image; an image that cannot be opened is answered with a fault.
        /// </summary>
        public virtual unsafe void Load( string imageGuid, string databaseGuid )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgIsValid( pImage, pDatabase ), "Load" );
        }

        public virtual unsafe int GetDocumentProperties( string imageGuid, string databaseGuid,
                                        ref String name, ref String author, ref String company,
                                        ref Int64 time, ref String productName, ref String productVersion,
                                        ref int buildNumber )
        {
            char* pName = null, pAuthor = null, pCompany = null, pProductName = null, pProductVersion = null;
            long nTime = 0;
            int nBuildNumber = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetDocumentProperties( pImage, pDatabase, &pName, &pAuthor, &pCompany, &nTime, &pProductName, &pProductVersion, &nBuildNumber ), "GetDocumentProperties" );
            name = new string( pName );
            author = new string( pAuthor );
            company = new string( pCompany );
            time = nTime;
            productName = new string( pProductName );
            productVersion = new string( pProductVersion );
            buildNumber = nBuildNumber;
            return (int)IWS_ERR.SUCCESS;
        }

        public virtual unsafe int GetSlideProperties( string imageGuid, string databaseGuid,
                                     ref String specimen, ref String species, ref String tissue,
                                     ref String preparation, ref String staining, ref String slideInfo, ref String slideName )
        {
            char* pSpecimen = null, pSpecies = null, pTissue = null, pPreparation = null, pStaining = null, pSlideInfo = null, pSlideName = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetSlideProperties( pImage, pDatabase, &pSpecimen, &pSpecies, &pTissue, &pPreparation, &pStaining, &pSlideInfo, &pSlideName ), "GetSlideProperties" );
            specimen = new string( pSpecimen );
            species = new string( pSpecies );
            tissue = new string( pTissue );
            preparation = new string( pPreparation );
            staining = new string( pStaining );
            slideInfo = new string( pSlideInfo );
            slideName = new string( pSlideName );
            return (int)IWS_ERR.SUCCESS;
        }

        public virtual unsafe int[] GetStackIds( string imageGuid, string databaseGuid )
        {
            std.bf stackIds = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetStackIDs( pImage, pDatabase, &stackIds ), "GetStackIds" );
            return ToArray( &stackIds );
        }

        public virtual unsafe Boolean GetStackVisibility( string imageGuid, string databaseGuid, int stackId )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return Module1.imgGetStackVisibility( pImage, pDatabase, stackId );
        }

        public virtual unsafe int GetStackBlendMode( string imageGuid, string databaseGuid, int stackId )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return CheckValue( Module1.imgGetStackBlendMode( pImage, pDatabase, stackId ), "GetStackBlendMode" );
        }

        public virtual unsafe double GetStackTransparency( string imageGuid, string databaseGuid, int stackId )
        {
            double transparency = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetStackTransparency( pImage, pDatabase, stackId, &transparency ), "GetStackTransparency" );
            return transparency;
        }

        public virtual unsafe string GetStackName( string imageGuid, string databaseGuid, int stackId )
        {
            char* pName = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetStackName( pImage, pDatabase, stackId, &pName ), "GetStackName" );
            return new string( pName );
        }

        public virtual unsafe int GetStackType( string imageGuid, string databaseGuid, int stackId )
        {
            int stackType = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetStackType( pImage, pDatabase, stackId, &stackType ), "GetStackType" );
            return stackType;
        }

        public virtual unsafe byte[] GetThumbnail( string imageGuid, string databaseGuid, int stackId )
        {
            std.bc bufferProvider = NewBufferProvider();
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return TakeBuffer( Module1.imgGetThumbnail( pImage, pDatabase, stackId, &bufferProvider ), &bufferProvider, "GetThumbnail" );
        }

        public virtual unsafe byte[] GetBlob( string imageGuid, string databaseGuid, int stackId, int blobId, ref uint version )
        {
            uint nVersion = 0;
            std.bc bufferProvider = NewBufferProvider();
            byte[] blob;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                blob = TakeBuffer( Module1.imgGetBlob( pImage, pDatabase, stackId, blobId, &nVersion, &bufferProvider ), &bufferProvider, "GetBlob" );
            version = nVersion;
            return blob;
        }

        public virtual unsafe int[] GetSampleIds( string imageGuid, string databaseGuid, int stackId )
        {
            std.bf sampleIds = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetSampleIDs( pImage, pDatabase, stackId, &sampleIds ), "GetSampleIds" );
            return ToArray( &sampleIds );
        }

        public virtual unsafe int GetFirstChannelIdAndCount( string imageGuid, string databaseGuid, int stackId, int sampleId, ref int channelId, ref int channelCount )
        {
            int nChannelId = 0, nChannelCount = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetChannelIDs( pImage, pDatabase, stackId, sampleId, &nChannelId, &nChannelCount ), "GetFirstChannelIdAndCount" );
            channelId = nChannelId;
            channelCount = nChannelCount;
            return (int)IWS_ERR.SUCCESS;
        }

        public virtual unsafe bool GetChannelVisibility( string imageGuid, string databaseGuid, int stackId, int channelId )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return Module1.imgGetChannelVisibility( pImage, pDatabase, stackId, channelId );
        }

        public virtual unsafe double[] GetChannelLimits( string imageGuid, string databaseGuid, int stackId, int channelId )
        {
            double low = 0, high = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetChannelLimits( pImage, pDatabase, stackId, channelId, &low, &high ), "GetChannelLimits" );
            return new[] { low, high };
        }

        public virtual unsafe byte[] GetChannelColor( string imageGuid, string databaseGuid, int stackId, int channelId )
        {
            byte red = 0, green = 0, blue = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetChannelColor( pImage, pDatabase, stackId, channelId, &red, &green, &blue ), "GetChannelColor" );
            return new[] { red, green, blue };
        }

        public virtual unsafe string GetChannelName( string imageGuid, string databaseGuid, int stackId, int channelId )
        {
            char* pName = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetChannelName( pImage, pDatabase, stackId, channelId, &pName ), "GetChannelName" );
            return new string( pName );
        }

        public virtual unsafe int GetDimensionCount( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return CheckValue( Module1.imgGetDimensionCount( pImage, pDatabase, stackId, sampleId ), "GetDimensionCount" );
        }

        public virtual unsafe int[] GetDimensionMeanings( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bf meanings = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetDimensionMeanings( pImage, pDatabase, stackId, sampleId, &meanings ), "GetDimensionMeanings" );
            return ToArray( &meanings );
        }

        public virtual unsafe double GetDimensionValue( string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, int[] frameIndex, ref String unit )
        {
            double value = 0;
            char* pUnit = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
            fixed( int* pFrameIndex = frameIndex )
            {
                std.bf index = View( pFrameIndex, frameIndex?.Length ?? 0 );
                Check( Module1.imgGetDimensionValue( pImage, pDatabase, stackId, sampleId, meaning, &index, &value, &pUnit ), "GetDimensionValue" );
            }
            unit = new string( pUnit );
            return value;
        }

        public virtual unsafe void GetDimensionCalibration( string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, ref double offset, ref double scale, ref string unit )
        {
            double dOffset = 0, dScale = 0;
            char* pUnit = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetDimensionCalibration( pImage, pDatabase, stackId, sampleId, meaning, &dOffset, &dScale, &pUnit ), "GetDimensionCalibration" );
            offset = dOffset;
            scale = dScale;
            unit = new string( pUnit );
        }

        public virtual unsafe int[] GetBoundary( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bf boundary = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetBoundary( pImage, pDatabase, stackId, sampleId, &boundary ), "GetBoundary" );
            return ToArray( &boundary );
        }

        public virtual unsafe int[] GetVisibleBoundary( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bf boundary = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetVisibleBoundary( pImage, pDatabase, stackId, sampleId, &boundary ), "GetVisibleBoundary" );
            return ToArray( &boundary );
        }

        public virtual unsafe int[] GetPixelInfo( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bf pixelInfo = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetPixelInfo( pImage, pDatabase, stackId, sampleId, &pixelInfo ), "GetPixelInfo" );
            return ToArray( &pixelInfo );
        }

        public virtual unsafe int GetCompressionFormat( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            int format = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetCompressionFormat( pImage, pDatabase, stackId, sampleId, &format ), "GetCompressionFormat" );
            return format;
        }

        public virtual unsafe int GetMaxOrder( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return CheckValue( Module1.imgGetMaxOrder( pImage, pDatabase, stackId, sampleId ), "GetMaxOrder" );
        }

        public virtual unsafe int[] GetTileSize( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            var size = new int[2];
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
            fixed( int* pSize = size )
                Check( Module1.imgGetTileSize( pImage, pDatabase, stackId, sampleId, pSize ), "GetTileSize" );
            return size;
        }

        public virtual unsafe int[] GetTileOrigin( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bf origin = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetTileOrigin( pImage, pDatabase, stackId, sampleId, &origin ), "GetTileOrigin" );
            return ToArray( &origin );
        }

        public virtual unsafe byte[] GetTile( string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order )
        {
            std.bc bufferProvider = NewBufferProvider();
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
            fixed( int* pIndex = index )
            {
                std.bf vIndex = View( pIndex, index?.Length ?? 0 );
                return TakeBuffer( Module1.imgGetTile( pImage, pDatabase, stackId, sampleId, &vIndex, order, &bufferProvider ), &bufferProvider, "GetTile" );
            }
        }

        public virtual unsafe byte[] GetTileWithCompressionFormat( string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order, int format )
        {
            std.bc bufferProvider = NewBufferProvider();
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
            fixed( int* pIndex = index )
            {
                std.bf vIndex = View( pIndex, index?.Length ?? 0 );
                return TakeBuffer( Module1.imgGetTileWithCompressionFormat( pImage, pDatabase, stackId, sampleId, &vIndex, order, format, &bufferProvider ), &bufferProvider, "GetTileWithCompressionFormat" );
            }
        }

        public virtual unsafe byte[] GetMacroImage( string imageGuid, string databaseGuid )
        {
            std.bc bufferProvider = NewBufferProvider();
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                return TakeBuffer( Module1.imgGetMacroImage( pImage, pDatabase, &bufferProvider ), &bufferProvider, "GetMacroImage" );
        }

        public virtual unsafe int[] GetCanvasSize( string imageGuid, string databaseGuid )
        {
            int width = 0, height = 0;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetCanvasSize( pImage, pDatabase, &width, &height ), "GetCanvasSize" );
            return new[] { width, height };
        }

        public virtual unsafe void GetCanvasCalibration( string imageGuid, string databaseGuid,
                                       ref double offsetX, ref double scaleX, ref string unitX,
                                       ref double offsetY, ref double scaleY, ref string unitY )
        {
            double dOffsetX = 0, dScaleX = 0, dOffsetY = 0, dScaleY = 0;
            char* pUnitX = null, pUnitY = null;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetCanvasCalibration( pImage, pDatabase, &dOffsetX, &dScaleX, &pUnitX, &dOffsetY, &dScaleY, &pUnitY ), "GetCanvasCalibration" );
            offsetX = dOffsetX;
            scaleX = dScaleX;
            unitX = new string( pUnitX );
            offsetY = dOffsetY;
            scaleY = dScaleY;
            unitY = new string( pUnitY );
        }

        public virtual unsafe byte[] GetBackground( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.be background = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetBackground( pImage, &background, pDatabase, stackId, sampleId ), "GetBackground" );
            byte[] values = Copy<byte>( &background );
            Module1.Destroy( &background );
            return values;
        }

        public virtual unsafe double[] GetBackgroundComponents( string imageGuid, string databaseGuid, int stackId, int sampleId )
        {
            std.bd background = default;
            fixed( char* pImage = imageGuid, pDatabase = databaseGuid )
                Check( Module1.imgGetBackgroundComponents( pImage, &background, pDatabase, stackId, sampleId ), "GetBackgroundComponents" );
            double[] values = Copy<double>( &background );
            Module1.Destroy( &background );
            return values;
        }

        /// <summary>
        /// Initialize the ServiceInfo object.
        /// </summary>
        void InitServiceInfo()
        {
            var serviceVersion = new ServiceVersion( 30, 0 );
            m_serviceInfo = new ServiceInfo();
            m_serviceInfo.FullServiceVersion = serviceVersion.Full;
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The build number is narrowed to 16 bits, and Convert.ToUInt16 throws rather than
            // wrapping when the value is out of range.
            m_serviceInfo.ServiceHostBuildNo = Convert.ToUInt16( ConfigurationHelper.GetBuildNoFromAssembly( assembly ) );
        }

        private ServiceLogger GetLogger()
        {
            return LogManager.GetServiceLogger( "galsafen.db.fr.ImageService" );
        }

        /// <summary>
        /// Turns a failed result of the native image library into an ImageServiceFault.
        /// </summary>
        private void Check( int result, string operation )
        {
            if( result == (int)IWS_ERR.SUCCESS )
                return;

            string message = operation + " failed with IWS code " + result;
            GetLogger().Error( message );
            throw new FaultException<ImageServiceFault>( new ImageServiceFault { Message = message, IWS_Code = result }, message );
        }

        /// <summary>
        /// A value the native image library answers directly: a negative one is its error code.
        /// </summary>
        private int CheckValue( int value, string operation )
        {
            if( value < 0 )
                Check( value, operation );

            return value;
        }

        /// <summary>
        /// Copies the values of a vector that the native image library filled ({first, last, end}).
        /// </summary>
        private static unsafe T[] Copy<T>( void* vector ) where T : unmanaged
        {
            T* first = *(T**)vector;
            var values = new T[*((T**)vector + 1) - first];
            for( int i = 0; i < values.Length; i++ )
                values[i] = first[i];

            return values;
        }

        private static unsafe int[] ToArray( std.bf* vector )
        {
            int[] values = Copy<int>( vector );
            Module1.Destroy( vector );
            return values;
        }

        /// <summary>
        /// A vector over pinned values, for the native image library to read.
        /// </summary>
        private static unsafe std.bf View( int* values, int count )
        {
            std.bf vector;
            int** p = (int**)&vector;
            p[0] = values;
            p[1] = p[2] = values + count;
            return vector;
        }

        private unsafe delegate byte* CreateBufferCallback( ba* e, int key, ulong byteCount );

        // kept alive for as long as the native image library may call it
        private static readonly unsafe CreateBufferCallback s_createBuffer = Module1.CreateBuffer;

        /// <summary>
        /// A buffer provider for a new BufferMap key: the native image library calls back CreateBuffer
        /// with the key for the bytes of its answer.
        /// </summary>
        private static unsafe std.bc NewBufferProvider()
        {
            std.bc bufferProvider = default;
            *(IntPtr*)&bufferProvider = Marshal.GetFunctionPointerForDelegate( s_createBuffer );
            *(int*)((IntPtr*)&bufferProvider + 1) = BufferMap.Add();
            return bufferProvider;
        }

        /// <summary>
        /// Takes the bytes of the provider's buffer out of the BufferMap once the native call returned.
        /// </summary>
        private unsafe byte[] TakeBuffer( int result, std.bc* bufferProvider, string operation )
        {
            int key = *(int*)((IntPtr*)bufferProvider + 1);
            ByteArray bytes = BufferMap.Get( key );
            BufferMap.Remove( key );
            Check( result, operation );
            return bytes.GetArray();
        }
    }
}
