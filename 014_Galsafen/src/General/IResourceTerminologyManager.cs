/*
 * Declares lookups for the language id, single strings by source and id, and per-assembly string
 * dictionaries.
 */
using System.Collections.Generic;

namespace Galsafen.General
{
    public interface IResourceTerminologyManager
    {
        uint GetLanguageId();

        string LoadStdString(string source, string sId);

        IReadOnlyDictionary<string, string> LoadDictionary(string assemblyName);

    }
}
