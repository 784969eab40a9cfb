/*
 * Forwards rebuild start, stop and progress requests to Module1, creating the shared g_pInitModule
 * on first use before each call. StartRebuild returns BeginRebuild's code, and StopRebuild returns
 * 1 whatever happens.
 */
namespace db.data.sfr
{
	public class CRebuildDatabase
	{
		public static unsafe int StartRebuild()
		{

			if (Module1.g_pInitModule == null)
				Module1.g_pInitModule = Module1.InitInstance();
			
			int res = Module1.BeginRebuild(Module1.g_pInitModule);
			
			// The pointer is checked again so that, if it is null after BeginRebuild, AfterRebuild
			// gets a newly created instance.
			if (Module1.g_pInitModule == null)
				Module1.g_pInitModule = Module1.InitInstance();
			
			Module1.AfterRebuild(Module1.g_pInitModule);

			return res;
		}

		public static unsafe int StopRebuild()
		{
			if (Module1.g_pInitModule == null)
				Module1.g_pInitModule = Module1.InitInstance();
			
			Module1.StopRebuild(Module1.g_pInitModule);

			return 1;
		}

		public static unsafe int GetRebuildProgress(ref int entryProgress, ref int totalEntries, ref int volumeProgress, ref int totalVolumes)
		{
			if (Module1.g_pInitModule == null)
				Module1.g_pInitModule = Module1.InitInstance();

			return Module1.GetRebuildProgress(Module1.g_pInitModule, ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes);
		}
	}
}
