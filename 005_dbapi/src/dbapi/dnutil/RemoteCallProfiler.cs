/*
 * Records, for each call name, the shortest and longest elapsed seconds between Start and Stop. A
 * caller keeps the DateTime from Start and passes it with a name to Stop, which updates a shared
 * table under a lock.
 */
using System;
using System.Collections;

namespace dbapi.dnutil
{
	public class RemoteCallProfiler
	{
		private class AnswerTimes
		{
			/// <summary>
			/// The setters keep a value only if it beats the stored one, which is why shortest
			/// starts high and longest starts at zero. For example, durations 2.0, 0.5 and 3.0
			/// leave 0.5 and 3.0.
			/// </summary>
			private double m_ShortestRemoteAnswer = Int32.MaxValue;
			private double m_LongestRemoteAnswer = 0;

			public double ShortestRemoteAnswer
			{
				get { return m_ShortestRemoteAnswer; }
				set { if (value < m_ShortestRemoteAnswer) m_ShortestRemoteAnswer = value; }
			}

			public double LongestRemoteAnswer
			{
				get { return m_LongestRemoteAnswer; }
				set { if (value > m_LongestRemoteAnswer) m_LongestRemoteAnswer = value; }
			}
		}

		private static Hashtable CommandTable = new Hashtable();

		public static DateTime Start()
		{
			return DateTime.Now;
		}

		public static void Stop(string strName, DateTime StartTime)
		{
			TimeSpan RemoteAnswerTime = DateTime.Now - StartTime;
			AnswerTimes at = new AnswerTimes();

			lock (CommandTable)
			{
				if (!CommandTable.Contains(strName))
				{
					at.LongestRemoteAnswer = RemoteAnswerTime.TotalSeconds;
					at.ShortestRemoteAnswer = RemoteAnswerTime.TotalSeconds;
					CommandTable.Add(strName, at);
				}
				else
				{
					at = (AnswerTimes)CommandTable[strName];
					CommandTable.Remove(strName);
					at.ShortestRemoteAnswer = RemoteAnswerTime.TotalSeconds;
					at.LongestRemoteAnswer = RemoteAnswerTime.TotalSeconds;
					CommandTable.Add(strName, at);
				}
				at = (AnswerTimes)CommandTable[strName];
			}
		}
	}
}
