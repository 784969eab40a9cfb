using System;
using System.ServiceModel;
using galsafen.fw.comm;            // for ServiceInfo

namespace galsafen.db.fr
{
    public interface IRecovery
    {
        ServiceInfo GetServiceInfo();

        // [type opm] DB_API int StartRebuild ();
        int StartRebuild();

        // [type opm] DB_API int StopRebuild();
        int StopRebuild();

        // [type opm] DB_API int GetRebuildProgress(
        //      out Int32 entryProgress,
        //      out Int32 totalEntries,
        //      out Int32 volumeProgress,
        //      out Int32 totalVolumes
        //      )
        //      ;
        int GetRebuildProgress(
            ref Int32 entryProgress,
            ref Int32 totalEntries,
            ref Int32 volumeProgress,
            ref Int32 totalVolumes
            )
            ;
    }

    [ServiceContract]
    public interface IRecoveryService
    {
        // [type opm] DB_API int GetServiceInfo (ref ServiceInfo srvinfo);
        [OperationContract]
        [FaultContract(typeof(RecoveryServiceFault))]
        ServiceInfo GetServiceInfo();

        // [type opm] DB_API int StartRebuild ();
        [OperationContract]
        [FaultContract(typeof(RecoveryServiceFault))]
        int StartRebuild();

        // [type opm] DB_API int StopRebuild();
        [OperationContract]
        [FaultContract(typeof(RecoveryServiceFault))]
        int StopRebuild();

        // [type opm] DB_API int GetRebuildProgress(
        //      out Int32 entryProgress,
        //      out Int32 totalEntries,
        //      out Int32 volumeProgress,
        //      out Int32 totalVolumes
        //      )
        //      ;
        [OperationContract]
        [FaultContract(typeof(RecoveryServiceFault))]
        int GetRebuildProgress(
            ref Int32 entryProgress,
            ref Int32 totalEntries,
            ref Int32 volumeProgress,
            ref Int32 totalVolumes
            )
            ;
    }
}
