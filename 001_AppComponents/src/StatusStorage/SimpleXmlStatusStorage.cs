using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;

using AppComponents.Util.StatusStorage;



namespace AppComponents.StatusStorage
{
    /// <summary>
    /// Class for reading and writing simple values of
    /// section/key/value triples using a single XML file.
    /// </summary>
    public class SimpleXmlStatusStorage : IStatusStorage
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="folderPath">Storage folder path.</param>
        /// <param name="fileName">File name.</param>
        public SimpleXmlStatusStorage(string folderPath, string fileName) {
            if ( string.IsNullOrWhiteSpace( fileName ) ) {
                throw new ArgumentException( "fileName is null or white space.", "fileName" );
            }

            _fileName =
                !string.IsNullOrWhiteSpace( folderPath ) ?
                System.IO.Path.Combine( folderPath, fileName ) :
                fileName;
        }


        #region Setter

        /// <summary>
        /// Write a simple value to section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public void Set(string section, string key, bool value) {
            Set( section, key, value.ToString( CultureInfo.InvariantCulture ) );
        }


        /// <summary>
        /// Write a simple value to section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public void Set(string section, string key, double value) {
            Set( section, key, value.ToString( CultureInfo.InvariantCulture ) );
        }


        /// <summary>
        /// Write a simple value to section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public void Set(string section, string key, int value) {
            Set( section, key, value.ToString( CultureInfo.InvariantCulture ) );
        }


        /// <summary>
        /// Write a simple string value to section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public void Set(string section, string key, string value) {
            Check( section, key );

            using ( var config = new XmlConfigFile( _fileName, write: true ) ) {
                var mainElement = config.MainElement;
                var sectionElement = mainElement.Elements( section ).FirstOrDefault();
                if ( sectionElement == null ) {
                    sectionElement = new XElement( section );
                    mainElement.Add( sectionElement );
                }

                var keyElement = new XElement( key, value );
                var oldKeyElement = sectionElement.Elements( key ).FirstOrDefault();
                if ( oldKeyElement == null ) {
                    sectionElement.Add( keyElement );
                }
                else {
                    oldKeyElement.ReplaceWith( keyElement );
                }
            }
        }


        public void Set(string section, string key, Rect value) {
            Set( section, key, RectToString( value ) );
        }

        #endregion



        #region Getter

        /// <summary>
        /// Try to read a simple value for section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <returns>true if value could be read, else false.</returns>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public bool TryGetValue(string section, string key, out bool value) {
            value = false;
            string strValue;
            if ( !TryGetValue( section, key, out strValue ) ) {
                return false; // Could not read
            }

            bool result;
            if ( !bool.TryParse( strValue, out result ) ) {
                return false; // Not a bool value
            }

            value = result;
            return true;
        }


        /// <summary>
        /// Try to read a simple value for section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <returns>true if value could be read, else false.</returns>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public bool TryGetValue(string section, string key, out double value) {
            value = 0.0;
            string strValue;
            if ( !TryGetValue( section, key, out strValue ) ) {
                return false; // Could not read
            }

            double result;
            if ( !double.TryParse( strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result ) ) {
                return false; // Not a double value
            }

            value = result;
            return true;
        }


        /// <summary>
        /// Try to read a simple value for section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <returns>true if value could be read, else false.</returns>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public bool TryGetValue(string section, string key, out int value) {
            value = 0;
            string strValue;
            if ( !TryGetValue( section, key, out strValue ) ) {
                return false; // Could not read
            }

            int result;
            if ( !int.TryParse( strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) ) {
                return false; // Not an int value
            }

            value = result;
            return true;
        }


        /// <summary>
        /// Try to read a simple string value for section/key.
        /// </summary>
        /// <param name="section">Section.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <returns>true if value could be read, else false.</returns>
        /// <remarks>
        /// Section and key may not contain any colon.
        /// Value may not contain any newline character.
        /// </remarks>
        public bool TryGetValue(string section, string key, out string value) {
            using ( var configFile = new XmlConfigFile( _fileName, write: false ) ) {
                var mainElement = configFile.MainElement;
                var sectionElement = mainElement.Elements( section ).FirstOrDefault();
                if ( sectionElement == null ) {
                    value = null;
                    return false;
                }

                var keyElement = sectionElement.Elements( key ).FirstOrDefault();
                if ( keyElement == null ) {
                    value = null;
                    return false;
                }

                value = keyElement.Value;
                return true;
            }
        }

        public bool TryGetValue(string section, string key, out Rect value) {
            value = default( Rect );

            string valueString;
            if ( !TryGetValue( section, key, out valueString ) ) {
                return false;
            }

            var result = StringToRect( valueString );
            value = result;
            return true;
        }

        #endregion



        #region Auxiliaries

        private void Check(string section, string key) {
            if ( !s_keyCharsRegex.IsMatch( section ) ) {
                throw new ArgumentException( "section does not match '" + s_keyCharsRegex + "'." );
            }

            if ( !s_keyCharsRegex.IsMatch( key ) ) {
                throw new ArgumentException( "key does not match '" + s_keyCharsRegex + "'." );
            }
        }


        private string RectToString(Rect rect) {
            return
                rect.Left.ToString( CultureInfo.InvariantCulture ) + ";" +
                rect.Top.ToString( CultureInfo.InvariantCulture ) + ";" +
                rect.Width.ToString( CultureInfo.InvariantCulture ) + ";" +
                rect.Height.ToString( CultureInfo.InvariantCulture );
        }


        private Rect StringToRect(string str) {
            var strings = str.Split( ';' );
            if ( strings.Length != 4 ) {
                return Rect.Empty;
            }

            var left = double.Parse( strings[ 0 ], CultureInfo.InvariantCulture );
            var top = double.Parse( strings[ 1 ], CultureInfo.InvariantCulture );
            var width = double.Parse( strings[ 2 ], CultureInfo.InvariantCulture );
            var height = double.Parse( strings[ 3 ], CultureInfo.InvariantCulture );

            return new Rect() { X = left, Y = top, Width = width, Height = height };
        }

        #endregion



        #region Private fields

        private readonly string _fileName;
        readonly static Regex s_keyCharsRegex = new Regex( @"^[A-Za-z][A-Za-z0-9\.\-_ ]*$" );

        #endregion
    }
}
