using System.ServiceModel;
using galsafen.fw.comm;            // for ServiceInfo

namespace galsafen.db.fr
{
    // *****************************************************************************************
    // registry components and contracts

    public interface IRegistry
    {
        ServiceInfo GetServiceInfo();

        int RegisterDatabase(string databaseGuid);

        int IsDatabaseRegistered(
            string databaseGuid,
            ref bool isRegistered);

        int UnregisterDatabase(string databaseGuid);

        int RemoveAllEntriesFromDatabase(string databaseGuid);

        int CreateEntry(
            string databaseGuid,
            ref string entryGuid,
            string entryName,
            string entryType
            );

        int CreateEntryForVolume(
            string databaseGuid,
            string volumeGuid,
            ref string entryGuid,
            string entryName,
            string entryType
            );

        int RegisterImage(
            string databaseGuid,
            string imageGuid,
            string registrationData
            );

        int IsWellKnownImageType(
            string imageFileName,
            ref bool isWellKnownType);

        int RemoveImage(
            string databaseGuid,
            string imageGuid
            );

        int RegisterFile(
            string databaseGuid,
            string referenceGuid,
            string fileGuid,
            string fileName,
            string registrationData
            );

        int RemoveFile(
            string databaseGuid,
            string referenceGuid,
            string fileGuid
            );
    }

    [ServiceContract]
    public interface IRegistryService
    {
        // [type opm] DB_API int GetServiceInfo (ref ServiceInfo srvinfo);
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        ServiceInfo GetServiceInfo();

        // (database register)
        // [type opm] DB_API int RegisterDatabase (
        //      in Char8 databaseGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RegisterDatabase(string databaseGuid);

        // (database register)
        // [type opm] DB_API int IsDatabaseRegistered
        //      (
        //      in Char8 databaseGuid[]
        //      out Boolean isRegistered
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int IsDatabaseRegistered(
            string databaseGuid,
            ref bool isRegistered);

        // (database register)
        // [type opm] DB_API int UnregisterDatabase
        //      (
        //      in Char8 databaseGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int UnregisterDatabase(string databaseGuid);

        // (database register)
        // [type opm] DB_API int RemoveAllEntriesFromDatabase
        //      (
        //      in Char8 databaseGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RemoveAllEntriesFromDatabase(string databaseGuid);

        // (database register)
        // [type opm] DB_API int CreateEntry
        //      (
        //      in Char8 databaseGuid[]
        //      inout Char8 entryGuid[]
        //      in StringUTF8 entryName
        //      in StringANSI entryType
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int CreateEntry(
            string databaseGuid,
            ref string entryGuid,
            string entryName,
            string entryType
            );

        // (database register)
        // [type opm] DB_API int CreateEntryForVolume
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 volumeGuid[]
        //      inout Char8 entryGuid[]
        //      in StringUTF8 entryName
        //      in StringANSI entryType
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int CreateEntryForVolume(
            string databaseGuid,
            string volumeGuid,
            ref string entryGuid,
            string entryName,
            string entryType
            );

        // (database register)
        // [type opm] DB_API int RegisterImage
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 imageGuid[]
        //      in StringUTF8 registrationData
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RegisterImage(
            string databaseGuid,
            string imageGuid,
            string registrationData
            );

        // (database register)
        // [type opm] DB_API int IsWellKnownImageType
        //      (
        //      in FileSpecUTF16 imageFileName
        //      out Boolean isWellKnownType
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int IsWellKnownImageType(
            string imageFileName,
            ref bool isWellKnownType);

        // (database register)
        // [type opm] DB_API int RemoveImage
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 imageGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RemoveImage(
            string databaseGuid,
            string imageGuid
            );

        // (database register)
        // [type opm] DB_API int RegisterFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 referenceGuid[]
        //      in Char8 fileGuid[]
        //      in FileSpecUTF16 fileName
        //      in StringUTF8 registrationData
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RegisterFile(
            string databaseGuid,
            string referenceGuid,
            string fileGuid,
            string fileName,
            string registrationData
            );

        // (database register)
        // [type opm] DB_API int RemoveFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 referenceGuid[]
        //      in Char8 fileGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(RegistryServiceFault))]
        int RemoveFile(
            string databaseGuid,
            string referenceGuid,
            string fileGuid
            );
    }
}
