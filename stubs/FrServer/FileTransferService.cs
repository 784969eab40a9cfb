// Stand-in for the file-transfer service (native RemoteFile* functions). An entry's files lie in the entry's
// folder of the store (see RegistryService). Opened files, and an entry opened as a zip of all its files (kept
// under the entry's folder name), are read and written at the positions asked until they are closed. Calls
// answer Windows error codes; a call on an entry that is not registered gets a FileTransferServiceFault with
// an IWS code, a size asked of a missing file one with a Windows code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using galsafen.db.fr;
using galsafen.fw.comm;

namespace FrServer
{
    public class FileTransferService : IFileTransferService
    {
        private const uint Success = (uint)WIN_ERR.SUCCESS;
        private const uint ErrorFileNotFound = 2;

        private static readonly Dictionary<string, Stream> openFiles = new Dictionary<string, Stream>();

        private static FaultException<FileTransferServiceFault> Fault(ISpecificErrorCode code, string message)
        {
            LogManager.GetServiceLogger("FrServer.FileTransferService").Error(message);
            return new FaultException<FileTransferServiceFault>(
                new FileTransferServiceFault(new ErrorCode(code)) { Message = message }, message);
        }

        private static string EntryFolder(string databaseGuid, string entryGuid)
        {
            string folder = RegistryService.EntryFolder(databaseGuid, entryGuid);
            if (!Directory.Exists(folder))
            {
                throw Fault(new IwsErrorCode((int)IWS_ERR.DB_ENTRY_INVALID), "entry " + entryGuid + " is not registered in database " + databaseGuid);
            }

            return folder;
        }

        // the path of an entry's file, which is also its key among the open files
        private static string Key(string databaseGuid, string entryGuid, string fileName)
        {
            return Path.Combine(EntryFolder(databaseGuid, entryGuid), fileName);
        }

        private static MemoryStream Zip(string folder)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (string file in Directory.GetFiles(folder).OrderBy(f => f))
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }

            return zip;
        }

        private static uint Open(string key, Func<Stream> open)
        {
            lock (openFiles)
            {
                Close(key);
                openFiles[key] = open();
            }

            return Success;
        }

        private static uint Close(string key)
        {
            lock (openFiles)
            {
                Stream stream;
                if (!openFiles.TryGetValue(key, out stream))
                {
                    return (uint)WIN_ERR.INVALID_HANDLE;
                }

                stream.Dispose();
                openFiles.Remove(key);
                return Success;
            }
        }

        private static uint Read(string key, long filePos, ref byte[] data, uint count)
        {
            lock (openFiles)
            {
                Stream stream;
                if (!openFiles.TryGetValue(key, out stream) || !stream.CanRead)
                {
                    return (uint)WIN_ERR.INVALID_HANDLE;
                }

                if (filePos < 0 || filePos + count > stream.Length)
                {
                    return (uint)WIN_ERR.INVALID_PARAMETER;
                }

                data = new byte[count];
                stream.Position = filePos;
                for (int read = 0, n; read < count && (n = stream.Read(data, read, (int)count - read)) > 0; read += n)
                {
                }

                return Success;
            }
        }

        public ServiceInfo GetServiceInfo()
        {
            return RegistryService.CreateServiceInfo();
        }

        public uint OpenFile(string databaseGuid, string entryGuid, string fileName, uint accessMode)
        {
            string path = Key(databaseGuid, entryGuid, fileName);
            if ((accessMode & (uint)FileAccessModeEnum.GenericWrite) != 0)
            {
                return Open(path, () => new FileStream(path, FileMode.Create, FileAccess.ReadWrite));
            }

            if ((accessMode & (uint)FileAccessModeEnum.GenericRead) == 0)
            {
                return (uint)WIN_ERR.INVALID_PARAMETER;
            }

            return File.Exists(path) ? Open(path, () => File.OpenRead(path)) : ErrorFileNotFound;
        }

        public uint OpenFileAsZip(string databaseGuid, string entryGuid)
        {
            string folder = EntryFolder(databaseGuid, entryGuid);
            return Open(folder, () => Zip(folder));
        }

        public uint CloseFile(string databaseGuid, string entryGuid, string fileName)
        {
            return Close(Key(databaseGuid, entryGuid, fileName));
        }

        public uint CloseFileAsZip(string databaseGuid, string entryGuid)
        {
            return Close(EntryFolder(databaseGuid, entryGuid));
        }

        public uint ReadFile(string databaseGuid, string entryGuid, string fileName, long filePos, ref byte[] data, uint count)
        {
            return Read(Key(databaseGuid, entryGuid, fileName), filePos, ref data, count);
        }

        public uint ReadFileAsZip(string databaseGuid, string entryGuid, long filePos, ref byte[] data, uint count)
        {
            return Read(EntryFolder(databaseGuid, entryGuid), filePos, ref data, count);
        }

        public uint WriteFile(string databaseGuid, string entryGuid, string fileName, long filePos, byte[] data)
        {
            string key = Key(databaseGuid, entryGuid, fileName);
            lock (openFiles)
            {
                Stream stream;
                if (!openFiles.TryGetValue(key, out stream) || !stream.CanWrite)
                {
                    return (uint)WIN_ERR.INVALID_HANDLE;
                }

                stream.Position = filePos;
                stream.Write(data, 0, data.Length);
                stream.Flush();
                return Success;
            }
        }

        public uint DeleteFile(string databaseGuid, string entryGuid, string fileName)
        {
            string path = Key(databaseGuid, entryGuid, fileName);
            if (!File.Exists(path))
            {
                return ErrorFileNotFound;
            }

            File.Delete(path);
            return Success;
        }

        public uint DeleteAllFiles(string databaseGuid, string entryGuid)
        {
            foreach (string file in Directory.GetFiles(EntryFolder(databaseGuid, entryGuid)))
            {
                File.Delete(file);
            }

            return Success;
        }

        public string[] GetFileList(string databaseGuid, string entryGuid)
        {
            return Directory.GetFiles(EntryFolder(databaseGuid, entryGuid)).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        public long GetFileSize(string databaseGuid, string entryGuid, string fileName)
        {
            string path = Key(databaseGuid, entryGuid, fileName);
            if (!File.Exists(path))
            {
                throw Fault(new WindowsErrorCode(ErrorFileNotFound), "file " + fileName + " not found in entry " + entryGuid);
            }

            return new FileInfo(path).Length;
        }

        public long GetFileSizeAsZip(string databaseGuid, string entryGuid)
        {
            string folder = EntryFolder(databaseGuid, entryGuid);
            lock (openFiles)
            {
                Stream zip;
                return openFiles.TryGetValue(folder, out zip) ? zip.Length : Zip(folder).Length;
            }
        }
    }
}
