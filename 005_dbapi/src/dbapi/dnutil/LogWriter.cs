/*
 * Appends each line to a fixed log file, reopening and closing it on every call, and the file's
 * folder must exist.
 */
using System.IO;

namespace dbapi.dnutil
{
	public class LogWriter
	{
		public static void WriteLine(string strLog)
		{
			string strFilename = @"c:\temp\lldbremoting.txt";
			StreamWriter swFile = File.AppendText(strFilename);
			swFile.WriteLine(strLog);
			swFile.Flush();
			swFile.Close();
		}
	}
}
