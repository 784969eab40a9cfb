/*
 * Creates loggers that add a prefix to each error message and pass it to Logger.Error. A client
 * logger writes "[category] name: message" and a service logger "name: message". Each
 * GetClientLogger or GetServiceLogger call returns a new instance.
 */
namespace galsafen.fw.comm
{
    // Named loggers of the fr clients and services; they write to the framework's log (Logger, LogSubject).
    public static class LogManager
    {
        public static ClientLogger GetClientLogger(string name, string category)
        {
            return new ClientLogger(name, category);
        }

        public static ServiceLogger GetServiceLogger(string name)
        {
            return new ServiceLogger(name);
        }
    }

    public class ClientLogger
    {
        private readonly string name;
        private readonly string category;

        public ClientLogger(string name, string category)
        {
            this.name = name;
            this.category = category;
        }

        public void Error(string message)
        {
            // With category "db", name "Image" and message "x", this logs "[db] Image: x"; a null
            // part is joined as empty text.
            Logger.Error("[" + category + "] " + name + ": " + message);
        }
    }

    public class ServiceLogger
    {
        private readonly string name;

        public ServiceLogger(string name)
        {
            this.name = name;
        }

        public void Error(string message)
        {
            Logger.Error(name + ": " + message);
        }
    }
}
