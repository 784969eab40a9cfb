/*
 * Builds a culture for WPF formatting in which short date and time patterns always use two-digit
 * fields and currency formatting prints a whole number followed by a size unit. It then wraps
 * itself in an XmlLanguage so that elements using that language format values with these rules.
 */
using System;
using System.Globalization;
using System.Windows.Markup;

namespace LogExporter
{
    public class CustomLanguage : CultureInfo
    {
        public XmlLanguage Language { get; private set; }

        public CustomLanguage()
            : base(CultureInfo.InvariantCulture.LCID, useUserOverride: true)
        {
            Initialize();
        }

        public CustomLanguage(int LCID, string currencySymbol)
            : base(LCID, useUserOverride: true)
        {
            Initialize(currencySymbol);
        }

        private DateTimeFormatInfo GetDateTimeFormatInfo()
        {
            // Reads the base culture's patterns, which are still current because Initialize
            // assigns this result only afterwards; every other pattern comes from a fresh
            // invariant DateTimeFormatInfo.
            return new DateTimeFormatInfo {
                ShortDatePattern = ModifyDateTimePattern(DateTimeFormat.ShortDatePattern),
                ShortTimePattern = ModifyDateTimePattern(DateTimeFormat.ShortTimePattern),
            };
        }

        private NumberFormatInfo GetNumberFormatInfo(string currencySymbol)
        {
            // Pattern 3 puts the symbol after the number with a space, and zero digits drops
            // decimals, so 1536.4 formatted with "C" gives "1,536 KB".
            return new NumberFormatInfo {
                CurrencySymbol = currencySymbol,
                CurrencyDecimalDigits = 0,
                CurrencyPositivePattern = 3,
            };
        }

        private void Initialize(string currencySymbol_optional="KB")
        {
            DateTimeFormat = GetDateTimeFormatInfo();
            NumberFormat = GetNumberFormatInfo(currencySymbol_optional);

            // XmlLanguage is created through its non-public string constructor with an empty tag,
            // and its private _specificCulture field is then set to this culture.
            Language = (XmlLanguage)typeof(XmlLanguage)
                .GetConstructor(
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                    new Type[] { typeof(string) }, null)
                .Invoke(new object[] { "" });

            Language.GetType()
                .GetField("_specificCulture", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Language, this);
        }

        private string ModifyDateTimePattern(string DateTimePattern)
        {
            // Each letter is collapsed to one and then doubled, so single and double forms both
            // end up double, not quadruple: "M/d/yyyy" becomes "MM/dd/yyyy".
            return DateTimePattern
                   .Replace("dd", "d")
                   .Replace("MM", "M")
                   .Replace("d", "dd")
                   .Replace("M", "MM")
                   .Replace("mm", "m")
                   .Replace("hh", "h")
                   .Replace("HH", "H")
                   .Replace("ss", "s")
                   .Replace("m", "mm")
                   .Replace("h", "hh")
                   .Replace("H", "HH")
                   .Replace("s", "ss");
        }
    }
}
