/*
 * Chooses a per-server request timeout in milliseconds from a static table of answer-time
 * statistics. GetTimeoutForServer returns the long timeout on first contact with a server, then
 * either the fixed short timeout or a value derived from recorded answer times, which
 * SetAnswerTimeForServer feeds in. Both methods and a nested cleanup object lock the same table; a
 * timer runs the cleanup every minute to drop entries idle for over ten minutes.
 */
using System;
using System.Collections;
using System.Threading;

namespace db.fw.rsql
{
	 public sealed class TimeoutManager
	 {
		  //===========================================================================
		  // public entry points
		  public TimeoutManager() {
				timerDelegate = new TimerCallback( cleanupServerTimeout.Cleanup );
				CleanupTimer = new System.Threading.Timer( timerDelegate,
					 null,
					 ( int )System.TimeSpan.FromMinutes( 1 ).TotalMilliseconds,
					 ( int )System.TimeSpan.FromMinutes( 1 ).TotalMilliseconds );
		  }

		  public static TimeoutManager Instance {
				get {
					 // Locking on the type serializes first creation, so callers of this property
					 // share one instance and one cleanup timer.
					 lock (typeof( TimeoutManager )) {
						  if (instance == null) {
								instance = new TimeoutManager();
						  }
					 }
					 return instance;
				}
		  }

		  //-----------------------------------------------------------
		  // this method is to be called when timeouts settings change
		  public void SetLongTimeout( int nLongTimeout ) {
				m_nLongTimeout = nLongTimeout;
		  }

		  // this method is to be called when timeouts settings change
		  public void SetShortTimeout( int nShortTimeout ) {
				m_nShortTimeout = nShortTimeout;
		  }

		  //-----------------------------------------------------------
		  public void EnableTimeoutDynamics( bool bEnable ) {
				m_bEnableTimeoutDynamics = bEnable;
		  }

		  //-----------------------------------------------------------
		  public int GetTimeoutForServer( string strServer ) {
				int nRetVal = 0;
				lock(m_ServerTimeoutTable)
				{
					 // Only the first lookup of a server adds its entry, which captures the short
					 // and long timeouts current at that moment; later SetShortTimeout or
					 // SetLongTimeout calls do not change the dynamic values of existing entries.
					 if (m_ServerTimeoutTable.Contains( strServer )) {
						  if (m_bEnableTimeoutDynamics) {
								// The double is truncated to int, e.g. 5300.7 becomes 5300. Only
								// this branch refreshes the entry's access time, so with dynamics
								// disabled a server looked up often can still be removed by
								// cleanup unless answers are recorded for it.
								nRetVal = ( int )( ( DynamicShortTimeout )m_ServerTimeoutTable[strServer] ).GetDynamicShortTimeout();
						  }
						  else {
								nRetVal = m_nShortTimeout;
						  }
					 }
					 else {
						  m_ServerTimeoutTable.Add( strServer, new DynamicShortTimeout( m_nShortTimeout, m_nLongTimeout ) );
						  nRetVal = m_nLongTimeout;
					 }
				}
				return nRetVal;
		  }

		  //-----------------------------------------------------------
		  public void SetAnswerTimeForServer( string strServer, System.DateTime dt ) {
				lock(m_ServerTimeoutTable)
				{
					 if (m_ServerTimeoutTable.Contains( strServer )) {
						  // The span from dt to now is recorded as the answer time in
						  // milliseconds; answers for servers with no entry, never looked up or
						  // already cleaned up, are dropped.
						  System.TimeSpan span = System.DateTime.Now - dt;
						  ( ( DynamicShortTimeout )m_ServerTimeoutTable[strServer] ).SetRemoteAnswerTime( span.TotalMilliseconds );
					 }
				}
		  }

		  //===========================================================================
		  // private methods & data
		  private class CleanupServerTimeout
		  {
				//-----------------------------------------------------------
				public CleanupServerTimeout( ref Hashtable ServerTimeoutTable ) {
					 m_ServerTimeoutTable = ServerTimeoutTable;
				}

				//-----------------------------------------------------------
				public void Cleanup( Object stateInfo ) {
					 lock (m_ServerTimeoutTable)
					 {
						  if (null != m_ServerTimeoutTable && m_ServerTimeoutTable.Count > 0) {
								// Keys are copied first because removing from a Hashtable while
								// enumerating its Keys throws.
								Object[] toKeep = new Object[m_ServerTimeoutTable.Count];
								m_ServerTimeoutTable.Keys.CopyTo( toKeep, 0 );
								for (int i = toKeep.Length - 1; i >= 0; i--) {
									 // An entry untouched for more than ten minutes is removed, so
									 // the server's next lookup starts over with the long timeout.
									 if (System.DateTime.Now - ( ( DynamicShortTimeout )m_ServerTimeoutTable[toKeep[i]] ).GetLastAccessTime() > m_nTimeoutEntryLifeSpan) {
										  m_ServerTimeoutTable.Remove( toKeep[i] );
									 }
								}
						  }
					 }
				}

				private Hashtable m_ServerTimeoutTable;
		  }
		  private static Hashtable m_ServerTimeoutTable = new Hashtable();

		  //-----------------------------------------------------------
		  private class DynamicShortTimeout
		  {
				//--------------------------------------------------------
				public DynamicShortTimeout( int nShortTimeout, int nLongTimeout ) {
					 m_ShortTimeout = nShortTimeout;
					 m_LongTimeout = nLongTimeout;
					 UpdateAccessTime();
				}

				//--------------------------------------------------------
				public void SetRemoteAnswerTime( double CurrentAnswerTime ) {
					 UpdateAccessTime();
					 if (CurrentAnswerTime < m_ShortestRemoteAnswerTime) {
						  m_ShortestRemoteAnswerTime = CurrentAnswerTime;
					 }
					 if (CurrentAnswerTime > m_LongestRemoteAnswerTime) {
						  m_LongestRemoteAnswerTime = CurrentAnswerTime;
					 }
					 // Int32.MaxValue marks that no answer was recorded yet. Each later sample
					 // halves the weight of older ones: answers of 100 then 300 give an average of
					 // 200, and a third of 600 gives 400.
					 if (m_AverageRemoteAnswerTime == System.Int32.MaxValue) {
						  m_AverageRemoteAnswerTime = CurrentAnswerTime;
					 }
					 else {
						  m_AverageRemoteAnswerTime = ( m_AverageRemoteAnswerTime + CurrentAnswerTime ) / 2;
					 }
				}

				//--------------------------------------------------------
				public double GetDynamicShortTimeout() {
					 UpdateAccessTime();
					 double result = 0;
					 if (m_AverageRemoteAnswerTime == System.Int32.MaxValue) {
						  result = m_ShortTimeout;
					 }
					 else // we have fresh data
					 {
						  result = m_ShortTimeout + m_LongestRemoteAnswerTime;
					 }

					 // Whenever a sample exists this sets the final result: with a short timeout
					 // of 5000 and an average of 200 it is 5300; an average of 4000 gives 11000,
					 // which the cap below lowers to a long timeout of 10000.
					 if (m_AverageRemoteAnswerTime != System.Int32.MaxValue) {
						  result = m_ShortTimeout + m_AverageRemoteAnswerTime * 1.5;
					 }
					 if (result > m_LongTimeout) {
						  result = m_LongTimeout;
					 }

					 return result;
				}

				//--------------------------------------------------------
				public System.DateTime GetLastAccessTime() {
					 return m_LastAccessTime;
				}

				//--------------------------------------------------------
				private void UpdateAccessTime() {
					 m_LastAccessTime = System.DateTime.Now;
				}

				private double m_LongestRemoteAnswerTime = 0;
				private double m_ShortestRemoteAnswerTime = System.Int32.MaxValue;
				private double m_AverageRemoteAnswerTime = System.Int32.MaxValue;

				private double m_ShortTimeout = int.MaxValue; // message time; these values get updated from outside at run-time
				private double m_LongTimeout = int.MaxValue;

				private System.DateTime m_LastAccessTime = System.DateTime.Now;
		  }

		  private int m_nLongTimeout = ( int )System.TimeSpan.FromSeconds( 10 ).TotalMilliseconds;
		  private int m_nShortTimeout = ( int )System.TimeSpan.FromSeconds( 5 ).TotalMilliseconds;
		  private bool m_bEnableTimeoutDynamics = true;

		  private static System.TimeSpan m_nTimeoutEntryLifeSpan = new System.TimeSpan( 0, ( int )System.TimeSpan.FromMinutes( 10 ).TotalMinutes, 0 ); // more than 10 minutes

		  private CleanupServerTimeout cleanupServerTimeout = new CleanupServerTimeout( ref m_ServerTimeoutTable );

		  // singleton data
		  private static volatile TimeoutManager instance;

		  // thread periodically freeing up memory
		  private TimerCallback timerDelegate;
		  private System.Threading.Timer CleanupTimer;
	 }

}
