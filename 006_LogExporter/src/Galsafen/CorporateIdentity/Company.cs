/*
 * Holds the fixed product name, settings folder paths, registry key paths and a server host name
 * that the rest of the program builds paths and registry lookups from, most of them in a current
 * and an older variant.
 */
namespace Galsafen.CorporateIdentity
{
    static class Company
    {
        public const string Name = "MITALIA";
        public const string SettingsFolder = @"EVIDENT\MITALIA";
        public const string SettingsFolderCalrefen = @"Minoza\CALREFEN";
        public const string RegKey = @"SOFTWARE\EVIDENT Technology Center Europe GmbH";
        public const string RegKeyCalrefen = @"SOFTWARE\Minoza Soft Imaging Solutions";
        public const string FloatingServer = @"fls-mitalia";
    }
}
