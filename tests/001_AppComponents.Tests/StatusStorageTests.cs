/*
 * Tests PropertyPersistor and SimpleXmlStatusStorage against status.xml in a fresh temp folder,
 * which each test that creates one deletes in finally. Where stored values are read back, it goes
 * through a newly constructed storage on the same folder and file, so the values must have been
 * written out rather than kept in the first instance. The tests cover storing and restoring
 * properties, resetting a property, culture-independent reading of a Rect, and rejection of keys
 * that are not XML element names.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using AppComponents.StatusStorage;
using Xunit;

namespace AppComponents.Tests
{
    public class StatusStorageTests
    {
        /// <summary>
        /// One property each of bool, double, int and string, all registered under the same group.
        /// </summary>
        public class Settings
        {
            public bool Visible { get; set; }
            public double Width { get; set; }
            public int Count { get; set; }
            public string Title { get; set; }
        }

        [Fact]
        public void PersistorStoresPropertiesAndRestoresThemFromTheReloadedFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var stored = new Settings { Visible = true, Width = 12.5, Count = 7, Title = "Stage" };
                var persistor = new PropertyPersistor();
                persistor.AddProperty(stored, s => s.Visible, "Position-List");
                persistor.AddProperty(stored, s => s.Width, "Position-List");
                persistor.AddProperty(stored, s => s.Count, "Position-List");
                persistor.AddProperty(stored, s => s.Title, "Position-List");
                persistor.StorePropertiesTo(new SimpleXmlStatusStorage(folder, "status.xml"));

                var restored = new Settings();
                var reader = new PropertyPersistor();
                reader.AddProperty(restored, s => s.Visible, "Position-List");
                reader.AddProperty(restored, s => s.Width, "Position-List");
                reader.AddProperty(restored, s => s.Count, "Position-List");
                reader.AddProperty(restored, s => s.Title, "Position-List");
                reader.RestorePropertiesFrom(new SimpleXmlStatusStorage(folder, "status.xml"));

                Assert.True(restored.Visible);
                Assert.Equal(12.5, restored.Width);
                Assert.Equal(7, restored.Count);
                Assert.Equal("Stage", restored.Title);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PersistorTakesAPropertyOfACapturedObject()
        {
            var settings = new Settings { Count = 7 };
            var persistor = new PropertyPersistor();
            // The closure form takes the object from the captured variable; the 7 present at
            // registration is what ResetProperties is expected to put back.
            persistor.AddProperty(() => settings.Count, "Position-List");
            settings.Count = 3;

            persistor.ResetProperties();

            Assert.Equal(7, settings.Count);
        }

        [Fact]
        public void ARectStoredUnderOneCultureIsReadBackUnderAnother()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the decimal separator is a comma, so reading back under en-US works
                // only if the stored text does not depend on the current culture.
                new SimpleXmlStatusStorage(folder, "status.xml").Set("Window", "Bounds", new Rect(1.5, 2.5, 3.25, 4));
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.True(new SimpleXmlStatusStorage(folder, "status.xml").TryGetValue("Window", "Bounds", out Rect bounds));
                Assert.Equal(new Rect(1.5, 2.5, 3.25, 4), bounds);
            }
            finally
            {
                // The culture is put back even if an assertion fails, so later tests on this
                // thread are unaffected.
                CultureInfo.CurrentCulture = culture;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SetRejectsAKeyThatIsNoElementName()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var storage = new SimpleXmlStatusStorage(folder, "status.xml");
                // A colon and a leading digit are not allowed in an XML element name, so both key
                // and group are checked; the failed Set leaves no value behind.
                Assert.Throws<ArgumentException>(() => storage.Set("Measurement", "Tool:Line", 1));
                Assert.Throws<ArgumentException>(() => storage.Set("1st", "Tool", 1));
                Assert.False(storage.TryGetValue("Measurement", "Tool:Line", out int _));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
