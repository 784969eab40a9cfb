/*
 * Handles volume requests: it reports service info, checks whether a directory can be written by
 * creating and then removing a test item, and runs three document relocation steps. The copy,
 * rollback and commit methods pass their database GUID, document GUIDs and volume GUID strings to
 * Module1 and return its code unchanged.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;
using System.IO;

namespace db.data.sfr
{
	public partial class VolumeService : IVolumeService
	{
		#region Functions and subroutines

		public virtual ServiceInfo GetServiceInfo()
		{
			ServiceInfo serviceInfo = new ServiceInfo();
			serviceInfo.FullServiceVersion = Convert.ToUInt32(1966080);
			System.Reflection.Assembly Me = System.Reflection.Assembly.GetExecutingAssembly();
			serviceInfo.ServiceHostBuildNo = System.Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(Me));
			return serviceInfo;
		}

		/// <summary>
		/// Function to Check whether passed directory is accessible with write permissions or not
		/// </summary>
		/// <param name="strDirectory"></param>
		/// <returns></returns>
		public virtual int IsDirectoryWritable(string strDirectory)
		{
			int lResult = 0;

			try
			{
				string tmpFile;
				// A missing directory is tested by creating it and then deleting it, so a passing
				// check leaves no directory behind; if the delete throws, the catch sets the
				// result back to 0.
				if (!Directory.Exists(strDirectory))
				{
					//  try to create and delete
					DirectoryInfo dirInfo = Directory.CreateDirectory(strDirectory);
					lResult = dirInfo.Exists ? 1 : 0;
					dirInfo.Delete();
				}
				else
				{
					string tmpFilename = Path.GetRandomFileName();
					tmpFile = Path.Combine(strDirectory, tmpFilename);
					// Close releases the handle that File.Create opened, so the Delete below can
					// remove the file; the random name makes overwriting an existing file
					// unlikely.
					File.Create(tmpFile).Close();
					if (File.Exists(tmpFile))
					{
						lResult = 1;
						File.Delete(tmpFile);
					}
				}
			}
			catch (Exception)
			{
				lResult = 0;
			}
			return lResult;
		}
		#endregion

		#region RelocateDocument
				
		public virtual int MoveDocumentsStepCopy(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeCopyTo)
		{
			int lResult = Module1.FirstStep(strDatabaseGUID, arrDocumentGUIDs, strGUIDVolumeCopyTo);
			return lResult;
		}

		public virtual int MoveDocumentsRollback(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeDeleteFrom)
		{
			int lResult = Module1.Rollback(strDatabaseGUID, arrDocumentGUIDs, strGUIDVolumeDeleteFrom);
			return lResult;
		}

		public virtual int MoveDocumentsCommit(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeMoveTo)
		{
			int lResult = Module1.Commit(strDatabaseGUID, arrDocumentGUIDs, strGUIDVolumeMoveTo);
			return lResult;
		}
		#endregion
	}
}
