/*
 * Writes a plain-text system report to a file and echoes most of it to the console.
 * writeSystemInfo opens the file and writes, in order, one section per listed WMI class, the
 * special folder paths, two registry trees under HKLM\SOFTWARE, and the Windows Error Reporting
 * LocalDumps settings. Each section starts with a header underlined with '=' and lists "name :
 * value" lines, padded so the colons line up. Separator lines split multiple objects or keys.
 * Registry values go only to the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;

namespace LogExporter
{
	public class SystemInfo
	{
		private const string entrySeparator = "---------------------------------------------------------------------";
		private const string listSeparator = ",";
		/// <summary>
		/// Written when a WMI query returns no objects.
		/// </summary>
		private const string noEntryFound = "< no entry found >";

		/// <summary>
		/// Queried in this order, each in the root\CIMV2 namespace.
		/// </summary>
		private string[] arrayWMIClass = new string[]
		{
			"Win32_OperatingSystem",
			"Win32_1394Controller",
			"Win32_1394ControllerDevice",
			"Win32_BIOS",
			"Win32_ComputerSystem",
			"Win32_DesktopMonitor",
			"Win32_DiskDrive",
			"Win32_LogicalDisk",
			"Win32_NetworkAdapter",
			"Win32_NetworkAdapterConfiguration",
			"Win32_Processor",
			"Win32_SerialPort",
			"Win32_USBController",
			"Win32_USBControllerDevice",
			"Win32_USBHub",
			"Win32_VideoController"
		};

		/// <summary>
		/// Overwrites any existing file. Disposing the StreamWriter flushes what was written, even
		/// when a section throws.
		/// </summary>
		public void writeSystemInfo(string filename)
		{
			using (StreamWriter file = new StreamWriter(filename))
			{
				foreach (string wmiClass in arrayWMIClass)
				{
					writeWMIClassInfo(file, wmiClass);
				}
				writeSpecialFolder(file);
				writeRegistryInfo(file, @"SOFTWARE\Fabrikam Labs Ltd");
				writeRegistryInfo(file, @"SOFTWARE\Minoza Soft Imaging Solutions");
				writeWERRegistryInfo(file);
			}
		}

		#region WMIInformation
		/// <summary>
		/// Runs SELECT * on the class. For each object it pads every property name to the longest
		/// name, so the values line up; getInfoString leaves out null properties.
		/// </summary>
		private void writeWMIClassInfo(StreamWriter file, string wmiClass)
		{
			writeSubHeader(file, wmiClass);

			ManagementScope scope = new ManagementScope("root\\CIMV2");

			ObjectQuery query = new ObjectQuery("SELECT * FROM " + wmiClass);
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
			ManagementObjectCollection objCollection = searcher.Get();
			bool firstEntry = true;

			foreach (ManagementObject managementObject in objCollection)
			{
				if (!firstEntry)
				{
					Console.WriteLine(entrySeparator);
					file.WriteLine(entrySeparator);
				}

				int max = 0;
				// get the maximum length of all property names
				foreach (PropertyData pd in managementObject.Properties)
				{
					max = pd.Name.Length > max ? pd.Name.Length : max;
				}

				foreach (PropertyData pd in managementObject.Properties)
				{
					string infoString = getInfoString(managementObject, pd.Name, max);
					if (infoString != null)
					{
						Console.WriteLine(infoString);
						file.WriteLine(infoString);
					}
				}
				managementObject.Dispose();
				firstEntry = false;
			}

			// Count is checked after enumeration; an empty result prints the no-entry line.
			if (objCollection.Count == 0)
			{
				Console.WriteLine(noEntryFound);
				file.WriteLine(noEntryFound);
			}
			objCollection.Dispose();
			searcher.Dispose();
		}

		/// <summary>
		/// Builds the name, then spaces, then ": ", then the value. With max 8, the property "Name"
		/// gets 5 spaces, so the colon lands in column 10. Arrays are joined with commas. Returns
		/// null for a null value or when reading the property throws, and the caller then skips the
		/// line.
		/// </summary>
		private string getInfoString(ManagementObject managementObject, string property, int max)
		{
			try
			{
				object value = managementObject[property];
				string prefix = property + new string(' ', max - property.Length + 1) + ": ";

				if (value == null)
					return null;

				if (value.GetType().IsArray)
				{
					IEnumerable<object> array = ((Array)value).Cast<object>();
					string valString = string.Join(listSeparator, array);
					return prefix + valString;
				}
				return prefix + value.ToString();
			}
			catch (Exception e)
			{
				e.ToString();
				return null;
			}
		}

		/// <summary>
		/// Returns the longest ToString length among the elements, or 0 for an empty array; used to
		/// align registry value names.
		/// </summary>
		private int getMax(object[] array)
		{
			int max = 0;
			foreach (object obj in array)
			{
				max = obj.ToString().Length > max ? obj.ToString().Length : max;
			}
			return max;
		}

		/// <summary>
		/// Lists every SpecialFolder enum value with its resolved path. A folder that does not
		/// exist on the machine prints an empty value.
		/// </summary>
		private void writeSpecialFolder(StreamWriter file)
		{
			writeSubHeader(file, "SpecialFolder");
			int max = 0;

			foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
			{
				max = specialFolder.ToString().Length > max ? specialFolder.ToString().Length : max;
			}

			foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
			{
				string prefix = specialFolder.ToString() + new string(' ', max - specialFolder.ToString().Length + 1) + ": ";
				string value = Environment.GetFolderPath(specialFolder);
				Console.WriteLine(prefix + value);
				file.WriteLine(prefix + value);
			}
		}

		/// <summary>
		/// Walks two levels below the key under HKLM and prints each second-level key. Each key
		/// gets a "Root" line with its full path, then its non-null values, aligned to the longer
		/// of "Root" and the longest value name. A missing key writes only the header, whose text
		/// is the same for every key passed in.
		/// </summary>
		private void writeRegistryInfo(StreamWriter file, string keyName)
		{
			writeSubHeader(file, "CALREFENRegistry");

			using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName))
			{
				if (regKey != null)
				{
					bool firstEntry = true;
					foreach (string opticalSubKeyName in regKey.GetSubKeyNames())
					{
						using (Microsoft.Win32.RegistryKey opticalRegKey = regKey.OpenSubKey(opticalSubKeyName))
						{
							foreach (string SubKeyName in opticalRegKey.GetSubKeyNames())
							{
								if (!firstEntry)
								{
									file.WriteLine(entrySeparator);
									Console.WriteLine(entrySeparator);
								}

								Microsoft.Win32.RegistryKey regCalrefenKey = opticalRegKey.OpenSubKey(SubKeyName);

								string rootString = "Root";
								int max;
								max = getMax(regCalrefenKey.GetValueNames());
								max = rootString.Length > max ? rootString.Length : max;

								file.WriteLine(rootString + new string(' ', max - rootString.ToString().Length + 1) + ": " + regCalrefenKey.ToString());

								foreach (string valueName in regCalrefenKey.GetValueNames())
								{
									object value = regCalrefenKey.GetValue(valueName);
									if (value != null)
									{
										file.WriteLine(valueName + new string(' ', max - valueName.ToString().Length + 1) + ": " + value?.ToString());
									}
								}
								regCalrefenKey.Dispose();
								firstEntry = false;
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Prints each subkey of LocalDumps the same way as writeRegistryInfo, but one level deep.
		/// If LocalDumps is absent, it writes a "KEY NOT FOUND" line with the full path instead.
		/// </summary>
		private void writeWERRegistryInfo(StreamWriter file)
		{
			writeSubHeader(file, "Windows Error Reporting");

			var subKeyName = @"SOFTWARE\Microsoft\Windows\Windows Error Reporting\LocalDumps";
			var hklm = Microsoft.Win32.Registry.LocalMachine;
			var regKeyWER = hklm.OpenSubKey(subKeyName);
			bool firstEntry = true;

			if (regKeyWER == null)
			{
				file.WriteLine("KEY NOT FOUND : " + Path.Combine(hklm.ToString(), subKeyName));
				return;
			}

			foreach (string mitaliaSubKeyName in regKeyWER.GetSubKeyNames())
			{
				using (Microsoft.Win32.RegistryKey mitaliaRegKey = regKeyWER.OpenSubKey(mitaliaSubKeyName))
				{
					if (!firstEntry)
					{
						file.WriteLine(entrySeparator);
						Console.WriteLine(entrySeparator);
					}

					string rootString = "Root";
					int max;
					max = getMax(mitaliaRegKey.GetValueNames());
					max = rootString.Length > max ? rootString.Length : max;

					file.WriteLine(rootString + new string(' ', max - rootString.ToString().Length + 1) + ": " + mitaliaRegKey.ToString());

					foreach (string valueName in mitaliaRegKey.GetValueNames())
					{
						object value = mitaliaRegKey.GetValue(valueName);
						if (value != null)
						{
							file.WriteLine(valueName + new string(' ', max - valueName.ToString().Length + 1) + ": " + value?.ToString());
						}
					}
					firstEntry = false;
				}
			}
			regKeyWER.Dispose();
		}

		/// <summary>
		/// Drops the "Win32_" prefix, so Win32_BIOS is headed "BIOS", and underlines the title with
		/// one '=' per character.
		/// </summary>
		private void writeSubHeader(StreamWriter file, string subheader)
		{
			string capital = subheader.Replace("Win32_", "");
			Console.WriteLine("\n\n" + capital);
			file.WriteLine("\n\n" + capital);
			Console.WriteLine(underline(capital) + "\n");
			file.WriteLine(underline(capital) + "\n");
		}

		private string underline(string s)
		{
			return new string('=', s.Length);
		}
	}
}
