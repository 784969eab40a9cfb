/*
 * Declares P/Invoke bindings to kernel32 for converting between short and long path forms, and to
 * shell32 for ShellExecuteEx. ShellExecuteEx takes a ShellExecuteInfo laid out sequentially to
 * match the native structure. Its constructor stores the marshaled size in Size, which the native
 * call reads.
 */
using System;
using System.Runtime.InteropServices;

namespace LogExporter
{
	public static class Win32API
	{
		public static int MAX_PATH = 260;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern uint GetShortPathName(
			 string lpszLongPath,
			 char[] lpszShortPath,
			 int cchBuffer);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern uint GetLongPathName(
			 string lpszShortPath,
			 char[] lpszLongPath,
			 int cchBuffer);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool ShellExecuteEx([In, Out] ShellExecuteInfo lpExecInfo);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class ShellExecuteInfo
		{
			public int Size;
			public uint Mask;
			public IntPtr hwnd;
			public string Verb;
			public string File;
			public string Parameters;
			public string Directory;
			public int Show;
			public IntPtr InstApp;
			public IntPtr IDList;
			public string Class;
			public IntPtr hkeyClass;
			public uint HotKey;
			public IntPtr IconOrMonitor;
			public IntPtr Process;

			public ShellExecuteInfo()
			{
				this.Size = Marshal.SizeOf(this);
			}
		}
	}
}
