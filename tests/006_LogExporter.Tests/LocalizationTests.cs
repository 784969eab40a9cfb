/*
 * Checks that Localization falls back to US English (LCID 1033) for a culture without resources
 * and for an LCID that is no culture, and that the English resources fill every wizard string.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace LogExporter.Tests
{
    public class LocalizationTests
    {
        [Theory]
        [InlineData(1031)]     // a culture without resources of its own
        [InlineData(0x7FFFF)]  // no culture at all
        public void LanguagesWithoutResourcesFallBackToEnglish(int lcid)
        {
            // SetLanguage also switches the thread's UI culture, as the assert below shows, so the
            // culture is saved here and restored in finally for whatever runs next on this thread.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                var local = new Localization();
                local.SetLanguage(ref g_ResourceManager.RMngr, lcid);

                Assert.Equal(1033, local.CurrentCulture.LCID);
                Assert.Equal(1033, Thread.CurrentThread.CurrentUICulture.LCID);
                var strings = new StringDictionary();
                strings.GetStringsFromResourceManager();
                Assert.Equal("Next >", strings.Next);
                Assert.Equal("Cannot write to the folder of out.zip.", string.Format(strings.ErrorWriteToFolder, "out.zip"));
                Assert.Equal("MB", UnitSize.MB.ToUnitString());
                Assert.Equal("B", ((UnitSize)3).ToUnitString());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void EveryStringOfTheWizardIsThere()
        {
            var strings = new StringDictionary();
            strings.GetStringsFromResourceManager();
            foreach (var property in typeof(StringDictionary).GetProperties())
            {
                // ZipMessage and SelectRangeInfo may be empty. Every other public property is read
                // by reflection, cast to string, and must be non-empty.
                if (property.Name != nameof(StringDictionary.ZipMessage) && property.Name != nameof(StringDictionary.SelectRangeInfo))
                    Assert.False(string.IsNullOrEmpty((string)property.GetValue(strings)), property.Name);
            }
        }
    }
}
