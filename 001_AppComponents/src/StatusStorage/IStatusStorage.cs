/*
 * Section-and-key storage with one Set and one TryGetValue overload for each of bool, double, int,
 * string and WPF Rect.
 */
using System.Windows;

namespace AppComponents.StatusStorage
{
    public interface IStatusStorage
    {
        /// <summary>
        /// The argument's static type picks the overload: Set(s, k, 5) uses int, Set(s, k, 5.0)
        /// uses double.
        /// </summary>
        void Set(string section, string key, bool value);
        void Set(string section, string key, double value);
        void Set(string section, string key, int value);
        void Set(string section, string key, string value);
        void Set(string section, string key, Rect value);
        bool TryGetValue(string section, string key, out bool value);
        bool TryGetValue(string section, string key, out double value);
        bool TryGetValue(string section, string key, out int value);
        bool TryGetValue(string section, string key, out string value);
        bool TryGetValue(string section, string key, out Rect value);
    }
}
