// Start of the remote SQL server stand-in: RemoteSqlServer.exe <database folder> [service config file].
// The database folder holds the SQLite databases (one alias per *.db file, an empty file is an empty database);
// the config file (default: RemoteSqlServer.config beside the program) says where the service listens.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using galsafen.fw.comm;

namespace RemoteSqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: RemoteSqlServer.exe <database folder> [service config file]");
                return 2;
            }
            string config = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteSqlServer.config");
            ServiceHost host = Start(args[0], config);
            foreach (var endpoint in host.Description.Endpoints)
            {
                Console.WriteLine("listening on " + endpoint.Address.Uri);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public static ServiceHost Start(string databaseFolder, string configFile)
        {
            RemoteSqlService.DatabaseFolder = Path.GetFullPath(databaseFolder);
            return ConfigurableServiceHost.ConfigureAndStartService(typeof(RemoteSqlService), db.fw.rsql.ServiceInfo.FullContractName, configFile);
        }
    }
}
