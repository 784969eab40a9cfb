namespace Galsafen.CorporateIdentity
{
  /// <summary>
  /// Encapsulates all aspects dealing with corporate identity for further distribution.
  /// </summary>            
  static internal class Company
  {
    /// <summary>
    /// Gets a string specifying the company name.
    /// </summary>
    public const string Name = "MITALIA";
    /// <summary>
    /// Gets a string specifying the application settings folder.
    /// </summary>
    public const string SettingsFolder = @"Northwind\MITALIA";
    /// <summary>
    /// Gets a string specifying the application settings folder.
    /// </summary>
    public const string SettingsFolderCalrefen = @"Minoza\CALREFEN";
    /// <summary>
    /// Gets a string specifying the folder for global resistant settings (e.g. AVT).
    /// </summary>
    public const string RegKey = @"SOFTWARE\Northwind Research Labs";
    public const string RegKeyCalrefen = @"SOFTWARE\Minoza Vision Labs";
    /// <summary>
    /// Gets a string specifying the server with floating licenses for the vendor.
    /// </summary>
    public const string FloatingServer = "fls-mitalia";
  }
}
