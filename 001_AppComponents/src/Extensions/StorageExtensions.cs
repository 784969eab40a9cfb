using System;
using AppComponents.StatusStorage;

namespace AppComponents.Extensions
{
    public static class StatusStorageExtensions
    {
        /// <summary>Get the value of the property identified by section and key, or, if not found, the default value.</summary>
        /// <param name="statusStorage">The status storage</param>
        /// <param name="section">The section the property is in</param>
        /// <param name="key">The key of the property.</param>
        /// <param name="defaultValue">The value to return if the property is not found.</param>
        /// <returns>A bool value read from status storage, or <i>defaultValue</i> if not found.</returns>
        public static bool GetValueOr(this IStatusStorage statusStorage, string section, string key, bool defaultValue)
        {
            return statusStorage.TryGetValue(section, key, out bool retrievedValue) ? retrievedValue : defaultValue;
        }

        /// <summary>Get the value of the property identified by section and key, or, if not found, the default value.</summary>
        /// <param name="statusStorage">The status storage</param>
        /// <param name="section">The section the property is in</param>
        /// <param name="key">The key of the property.</param>
        /// <param name="defaultValue">The value to return if the property is not found.</param>
        /// <returns>A double value read from status storage, or <i>defaultValue</i> if not found.</returns>
        public static double GetValueOr(this IStatusStorage statusStorage, string section, string key, double defaultValue)
        {
            return statusStorage.TryGetValue(section, key, out double retrievedValue) ? retrievedValue : defaultValue;
        }

        /// <summary>Get the value of the property identified by section and key, or, if not found, the default value.</summary>
        /// <param name="statusStorage">The status storage</param>
        /// <param name="section">The section the property is in</param>
        /// <param name="key">The key of the property.</param>
        /// <param name="defaultValue">The value to return if the property is not found.</param>
        /// <returns>An int value read from status storage, or <i>defaultValue</i> if not found.</returns>
        public static int GetValueOr(this IStatusStorage statusStorage, string section, string key, int defaultValue)
        {
            return statusStorage.TryGetValue(section, key, out int retrievedValue) ? retrievedValue : defaultValue;
        }

        /// <summary>Get the value of the property identified by section and key, or, if not found, the default value.</summary>
        /// <param name="statusStorage">The status storage</param>
        /// <param name="section">The section the property is in</param>
        /// <param name="key">The key of the property.</param>
        /// <param name="defaultValue">The value to return if the property is not found.</param>
        /// <returns>A string value read from status storage, or <i>defaultValue</i> if not found.</returns>
        public static string GetValueOr(this IStatusStorage statusStorage, string section, string key, string defaultValue)
        {
            return statusStorage.TryGetValue(section, key, out string retrievedValue) ? retrievedValue : defaultValue;
        }
    }

    public static class DoubleExtension
    {
        public static bool EqualsApproximately(this double val1, double val2)
        {
            var errorMargin = Math.Abs(val1 * 0.00001);
            return Math.Abs(val1 - val2) <= errorMargin;
        }

    }
}
