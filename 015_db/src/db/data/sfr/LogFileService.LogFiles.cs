/*
 * Virtual pass-throughs to Module1's log-file readers; native result codes never reach callers.
 */
namespace db.data.sfr
{
	public partial class LogFileService
	{
		public virtual string[] GetXVLogFiles()
		{
			return Module1.GetXVLogFiles();
		}

		public virtual string ReadCurrentLogFileContent()
		{
			return Module1.ReadCurrentLogFileContent();
		}
	}
}
