/*
 * Holds retry constants; Retries caps the attempts each remote call wrapper makes.
 */
namespace db.fw.rsql
{
	public class HandleWebException
	{
		public const int Retries = 5;
		public const int SleepInterval = 500;

		public HandleWebException()
		{
		}
	}
}
