using System.ServiceModel;
using System.Runtime.Serialization; 
using galsafen.fw.comm;            // for ServiceInfo

namespace galsafen.db.fr
{
    // *****************************************************************************************
    // Common components and contracts

    [DataContract]
    public enum ErrorCodeMethod
    {
        [EnumMember]
        e_imgwebsvr = 1, // error code for galsafen ImageWebService usage

        [EnumMember]
        e_windows = 2, // error code for windows usage
    };

    [DataContract]
    public enum FileAccessModeEnum : uint
    {
        [EnumMember]
        GenericRead = 0x80000000,

        [EnumMember]
        GenericWrite = 0x40000000,

        [EnumMember]
        GenericExecute = 0x20000000,

        [EnumMember]
        GenericAll = 0x10000000
    };



    // *****************************************************************************************
    // file transfer components and contracts

    public interface IFileTransfer
    {
        ServiceInfo GetServiceInfo();

        uint OpenFile(
                    string databaseGuid,
                    string entryGuid,
                    string fileName,
                    uint accessMode
                    );

        uint OpenFileAsZip(
                        string databaseGuid,
                        string entryGuid
                        );

        uint CloseFile(
                    string databaseGuid,
                    string entryGuid,
                    string fileName
                    );

        uint CloseFileAsZip(
                        string databaseGuid,
                        string entryGuid
                        );

        uint ReadFile(
                    string databaseGuid,
                    string entryGuid,
                    string fileName,
                    long filePos,
                    ref byte[] data,
                    uint count
                    );

        uint ReadFileAsZip(
                        string databaseGuid,
                        string entryGuid,
                        long filePos,
                        ref byte[] data,
                        uint count
                        );

        uint WriteFile(
                    string databaseGuid,
                    string entryGuid,
                    string fileName,
                    long filePos,
                    byte[] data
                    );

        uint DeleteFile(
                    string databaseGuid,
                    string entryGuid,
                    string fileName
                    );

        uint DeleteAllFiles(
                    string databaseGuid,
                    string entryGuid
                    );

        string[] GetFileList(
                    string databaseGuid,
                    string entryGuid
                    );

        long GetFileSize(
                        string databaseGuid,
                        string entryGuid,
                        string fileName
                        );

        long GetFileSizeAsZip(
                        string databaseGuid,
                        string entryGuid
                        );

        uint DownloadFile(
                        string databaseGuid,
                        string entryGuid,
                        string srcFileName,
                        string dstFilePath
                        );

        uint DownloadFileAsZip(
                            string databaseGuid,
                            string entryGuid,
                            string dstFilePath
                            );

        uint UploadFile(
                        string databaseGuid,
                        string entryGuid,
                        string srcFilePath,
                        string dstFileName
                        );

    }

    [ServiceContract]
    [ServiceKnownType(typeof(ServiceInfo))]
    [ServiceKnownType(typeof(FileAccessModeEnum))]
    public interface IFileTransferService
    {
        // [type opm] DB_API int GetServiceInfo (ref ServiceInfo srvinfo);
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        ServiceInfo GetServiceInfo();

        // [type opm] DB_API uint32_t OpenFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      in FileAccess accessMode
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint OpenFile(string databaseGuid, string entryGuid, string fileName, uint accessMode);

        // [type opm] DB_API uint32_t OpenFileAsZip
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint OpenFileAsZip(string databaseGuid, string entryGuid);

        // [type opm] DB_API uint32_t CloseFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint CloseFile(string databaseGuid, string entryGuid, string fileName);

        // [type opm] DB_API uint32_t CloseFileAsZip
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint CloseFileAsZip(string databaseGuid, string entryGuid);

        // [type opm] DB_API uint32_t ReadFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      in int64_t filePos
        //      out Bytes data
        //      in uint32_t count
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint ReadFile(string databaseGuid, string entryGuid, string fileName, long filePos, ref byte[] data, uint count);

        // [type opm] DB_API uint32_t ReadFileAsZip
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in int64_t filePos
        //      out Bytes data
        //      in uint32_t count
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint ReadFileAsZip(string databaseGuid, string entryGuid, long filePos, ref byte[] data, uint count);

        // [type opm] DB_API uint32_t WriteFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      in int64_t filePos
        //      in Bytes data
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint WriteFile(string databaseGuid, string entryGuid, string fileName, long filePos, byte[] data);

        // [type opm] DB_API uint32_t DeleteFile
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint DeleteFile(string databaseGuid, string entryGuid, string fileName);

        // [type opm] DB_API uint32_t DeleteAllFiles
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        uint DeleteAllFiles(string databaseGuid, string entryGuid);

        // [type opm] DB_API uint32_t GetFileList
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      out StringList fileNames
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        string[] GetFileList(string databaseGuid, string entryGuid);

        // [type opm] DB_API int64_t GetFileSize
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      in FileSpecUTF16 fileName
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        long GetFileSize(string databaseGuid, string entryGuid, string fileName);

        // [type opm] DB_API int64_t GetFileSizeAsZip
        //      (
        //      in Char8 databaseGuid[]
        //      in Char8 entryGuid[]
        //      );
        [OperationContract]
        [FaultContract(typeof(FileTransferServiceFault))]
        long GetFileSizeAsZip(string databaseGuid, string entryGuid);
    }
}
