/*
 * Opens an XML settings file whose content lives under a top-level config element; on Dispose or
 * Close the document is written back only when the file was opened for writing.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Linq;

namespace AppComponents.Util.StatusStorage
{
	internal sealed class XmlConfigFile : IDisposable
	{
		private readonly string _fileName;
		private readonly bool _write;
		private XDocument _doc;

		public XmlConfigFile(string fileName, bool write) {
			_fileName = fileName ?? throw new ArgumentNullException(nameof(fileName), $"{nameof(fileName)} is null.");
			_write = write;

			Load();
		}

		public XElement MainElement {
			get {
				return _doc.Element("config");
			}
		}

		public void Close() {
			Dispose();
		}

		public void Dispose() {
			if (_write) {
				Save();
			}
		}

		#region Helper methods

		/// <summary>
		/// A missing or unparsable file falls back to an empty document, and a config element is
		/// added when none exists at the top level.
		/// </summary>
		private void Load() {
			_doc = null;
			if (File.Exists(_fileName)) {
				try {
					_doc = XDocument.Load(_fileName);
				}
				catch { }
			}
			if (_doc == null) {
				_doc = new XDocument();
			}
			if (!_doc.Elements("config").Any()) {
				_doc.Add(new XElement("config"));
			}
		}

		private void Save() {
			_doc.Save(_fileName);
		}

		#endregion Helper methods

	}
}
