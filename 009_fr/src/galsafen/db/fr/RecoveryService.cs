/*
 * Serves the database rebuild: starts, stops and polls it through Module1's rebuild wrappers over
 * 015's CRebuildDatabase, and answers service-info requests with version 30.0 as the image service does.
 */
using System;
using System.Reflection;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
    public class RecoveryService : IRecoveryService
    {
        private ServiceInfo m_serviceInfo;

        public virtual ServiceInfo GetServiceInfo()
        {
            if( m_serviceInfo == null )
            {
                m_serviceInfo = new ServiceInfo();
                m_serviceInfo.FullServiceVersion = new ServiceVersion( 30, 0 ).Full;
                m_serviceInfo.ServiceHostBuildNo = Convert.ToUInt16( ConfigurationHelper.GetBuildNoFromAssembly( Assembly.GetExecutingAssembly() ) );
            }

            return m_serviceInfo;
        }

        public virtual int StartRebuild()
        {
            return Module1.StartRebuild();
        }

        public virtual int StopRebuild()
        {
            return Module1.StopRebuild();
        }

        public virtual int GetRebuildProgress( ref Int32 entryProgress, ref Int32 totalEntries, ref Int32 volumeProgress, ref Int32 totalVolumes )
        {
            return Module1.GetRebuildProgress( ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes );
        }
    }
}
