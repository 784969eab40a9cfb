// Stand-in for the registry service (native db* functions of ImgWebSvc.dlx). Each registered database is a
// folder of the store holding registry.xml, where its entries, images and files are registered; each entry
// has a folder beside it for its files (see FileTransferService). Calls answer IWS_ERR codes; a call on a
// database that is not registered gets a RegistryServiceFault.
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using galsafen.db.fr;
using galsafen.fw;
using galsafen.fw.comm;

namespace FrServer
{
    public class RegistryService : IRegistryService
    {
        internal static string StoreFolder;
        private static readonly object storeLock = new object();
        private const int Success = (int)IWS_ERR.SUCCESS;

        // the image types System.Drawing reads
        private static readonly string[] wellKnownImageTypes = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        internal static ServiceInfo CreateServiceInfo()
        {
            return new ServiceInfo
            {
                FullServiceVersion = new galsafen.db.fr.ServiceVersion(30, 0).Full,
                ServiceHostBuildNo = Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(typeof(RegistryService).Assembly))
            };
        }

        internal static string EntryFolder(string databaseGuid, string entryGuid)
        {
            return Path.Combine(StoreFolder, databaseGuid, entryGuid);
        }

        private static string RegistryFile(string databaseGuid)
        {
            return Path.Combine(StoreFolder, databaseGuid, "registry.xml");
        }

        private static string RegisteredFile(string databaseGuid)
        {
            string file = RegistryFile(databaseGuid);
            if (!File.Exists(file))
            {
                string message = "database " + databaseGuid + " is not registered";
                LogManager.GetServiceLogger("FrServer.RegistryService").Error(message);
                throw new FaultException<RegistryServiceFault>(
                    new RegistryServiceFault { Message = message, IWS_Code = (int)IWS_ERR.DB_ENTRY_INVALID }, message);
            }

            return file;
        }

        // runs a change on the registrations of a registered database and saves them
        private static int Change(string databaseGuid, Func<XElement, int> change)
        {
            lock (storeLock)
            {
                string file = RegisteredFile(databaseGuid);
                XElement registry = XElement.Load(file);
                int result = change(registry);
                registry.Save(file);
                return result;
            }
        }

        // registers an element, replacing one of the same kind and guid
        private static int Put(XElement registry, XElement element)
        {
            Find(registry, element.Name.LocalName, (string)element.Attribute("guid"))?.Remove();
            registry.Add(element);
            return Success;
        }

        private static XElement Find(XElement registry, string kind, string guid)
        {
            return registry.Elements(kind).FirstOrDefault(e => (string)e.Attribute("guid") == guid);
        }

        private static int Remove(XElement element)
        {
            if (element == null)
            {
                return (int)IWS_ERR.DB_ENTRY_INVALID;
            }

            element.Remove();
            return Success;
        }

        public ServiceInfo GetServiceInfo()
        {
            return CreateServiceInfo();
        }

        public int RegisterDatabase(string databaseGuid)
        {
            lock (storeLock)
            {
                Directory.CreateDirectory(Path.Combine(StoreFolder, databaseGuid));
                if (!File.Exists(RegistryFile(databaseGuid)))
                {
                    new XElement("database", new XAttribute("guid", databaseGuid)).Save(RegistryFile(databaseGuid));
                }
            }

            return Success;
        }

        public int IsDatabaseRegistered(string databaseGuid, ref bool isRegistered)
        {
            lock (storeLock)
            {
                isRegistered = File.Exists(RegistryFile(databaseGuid));
            }

            return Success;
        }

        public int UnregisterDatabase(string databaseGuid)
        {
            lock (storeLock)
            {
                Directory.Delete(Path.GetDirectoryName(RegisteredFile(databaseGuid)), true);
            }

            return Success;
        }

        public int RemoveAllEntriesFromDatabase(string databaseGuid)
        {
            return Change(databaseGuid, registry =>
            {
                foreach (XElement entry in registry.Elements("entry").ToList())
                {
                    Directory.Delete(EntryFolder(databaseGuid, (string)entry.Attribute("guid")), true);
                    entry.Remove();
                }

                return Success;
            });
        }

        public int CreateEntry(string databaseGuid, ref string entryGuid, string entryName, string entryType)
        {
            return CreateEntryForVolume(databaseGuid, null, ref entryGuid, entryName, entryType);
        }

        public int CreateEntryForVolume(string databaseGuid, string volumeGuid, ref string entryGuid, string entryName, string entryType)
        {
            string guid = string.IsNullOrEmpty(entryGuid) ? Guid.NewGuid().ToString() : entryGuid;
            int result = Change(databaseGuid, registry =>
            {
                Directory.CreateDirectory(EntryFolder(databaseGuid, guid));
                return Put(registry, new XElement("entry", new XAttribute("guid", guid), new XAttribute("name", entryName ?? ""),
                    new XAttribute("type", entryType ?? ""), volumeGuid == null ? null : new XAttribute("volume", volumeGuid)));
            });
            entryGuid = guid;
            return result;
        }

        public int RegisterImage(string databaseGuid, string imageGuid, string registrationData)
        {
            return Change(databaseGuid, registry => Put(registry, new XElement("image", new XAttribute("guid", imageGuid), registrationData)));
        }

        public int IsWellKnownImageType(string imageFileName, ref bool isWellKnownType)
        {
            isWellKnownType = wellKnownImageTypes.Contains(Path.GetExtension(imageFileName).ToLowerInvariant());
            return Success;
        }

        public int RemoveImage(string databaseGuid, string imageGuid)
        {
            return Change(databaseGuid, registry => Remove(Find(registry, "image", imageGuid)));
        }

        public int RegisterFile(string databaseGuid, string referenceGuid, string fileGuid, string fileName, string registrationData)
        {
            return Change(databaseGuid, registry => Put(registry, new XElement("file", new XAttribute("guid", fileGuid),
                new XAttribute("reference", referenceGuid), new XAttribute("name", fileName), registrationData)));
        }

        public int RemoveFile(string databaseGuid, string referenceGuid, string fileGuid)
        {
            return Change(databaseGuid, registry =>
                Remove(registry.Elements("file").FirstOrDefault(e => (string)e.Attribute("guid") == fileGuid && (string)e.Attribute("reference") == referenceGuid)));
        }
    }
}
