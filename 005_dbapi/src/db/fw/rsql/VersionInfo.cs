/*
 * Server and client versions are both 2.19.113, and as const fields they are compiled into each
 * referencing assembly.
 */
namespace db.fw.rsql
{
	public class VersionInfo
	{
		public class CurrentServerVersion
		{
			public const int Major = 2;
			public const int Minor = 19;
			public const int Micro = 113;
		}
		public class CurrentClientVersion
		{
			public const int Major = 2;
			public const int Minor = 19;
			public const int Micro = 113;
		}
	}
}
