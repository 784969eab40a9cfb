/*
 * Returns a fixed keep-alive interval of ten minutes.
 */
using System;

namespace dbapi.dni
{
	public class KeepAliveTiming
	{
		public static TimeSpan GetInterval()
		{
			return TimeSpan.FromMinutes(10);
		}
	}
}
