namespace Galsafen.General.Session
{
    public interface IPackageDefinition
    {
        /// <summary>
        /// Returns true, if <paramref name="feature"/> is set available due to installed licenses and optionally the type of <see cref="this"/> software package.
        /// </summary>
        /// <param name="feature">The feature</param>
        bool IsFeatureEnabled(string feature);
        /// <summary>
        /// Returns a raw, untyped (string) value depending on the type of installed software package.
        /// </summary>
        /// <param name="valueFeature">The value feature</param>
        /// <returns><c>null, if no value is set for the type of <see cref="this"/> software package.</c></returns>
        string GetValue(string valueFeature);
        /// <summary>
        /// Returns an <c>int</c> value that depends on the type of installed software package.
        /// </summary>
        /// <param name="valueFeature">The value feature</param>
        /// <returns><c>null, if no value is set for the type of <see cref="this"/> software package.</c></returns>
        int? GetValueAsInt(string valueFeature);
        /// <summary>
        /// Returns a <c>double</c> value that depends on the type of installed software package.
        /// </summary>
        /// <param name="valueFeature">The value feature</param>
        /// <returns><c>null, if no value is set for the type of <see cref="this"/> software package.</c></returns>
        double? GetValueAsDouble(string valueFeature);
    }
}
