namespace Galsafen.General.Session
{
    public interface ISessionSettings
    {
        string CommonAppDataDirectory { get; }
        string UserAppDataDirectory { get; }
        string ApplicationName { get; }
        string ApplicationDirectory { get; }
        /// <summary>
        /// Returns the language identifier: 
        /// 'de-DE' = 1031 (Germany/default),
        /// 'en-US' = 1033 (English/default),
        /// </summary>
        uint LangID { get; }
    }
}
