/*
 * Answers service-info requests with a version built from the fixed numbers 30 and 0 and a host
 * build number read from the running assembly. The info object is built lazily on the first
 * request and reused afterwards.
 */
using System;
using System.Reflection;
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
    }
}
