/*
 * Provides one process-wide ResourceManager over the "LogExporter.Localization" resources of this
 * assembly, shared by every string lookup.
 */
using System.Reflection;
using System.Resources;

namespace LogExporter
{
    public class g_ResourceManager
    {
        public static ResourceManager RMngr = new ResourceManager("LogExporter.Localization", Assembly.GetExecutingAssembly());
    }
}
