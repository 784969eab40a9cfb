/*
 * Exposes the volume and database calls as virtual instance methods that forward to Module1's
 * static wrappers and return their int code unchanged, so overriding one method replaces just that
 * call.
 */
using System;

namespace db.data.sfr
{
	public partial class VolumeService
	{
		#region Volumes

		public virtual int GetBaseDirectory(ref string strBaseDirectory)
		{
			int lResult = Module1.GetBaseDirectory(ref strBaseDirectory);
			return lResult;
		}

		public virtual int GetVolumesInfoXML(ref string strXMLVolumesInfo)
		{
			int lResult = Module1.GetVolumesInfoXML(ref strXMLVolumesInfo);
			return lResult;
		}

		/// <summary>
		/// Returns 1 or 0 rather than a native code: 1 only when both native counts agree.
		/// </summary>
		public virtual int GetVolumeIDs(ref int[] arrVolumeIDs)
		{
			int lResult = Module1.GetVolumeIDs(ref arrVolumeIDs);
			return lResult;
		}

		/// <summary>
		/// bUsed becomes true for any nonzero native flag.
		/// </summary>
		public virtual int IsVolumeUsed(int nVolumeID, ref bool bUsed)
		{
			int lResult = Module1.IsVolumeUsed(nVolumeID, ref bUsed);
			return lResult;
		}

		public virtual int GetVolumePath(int nVolumeID, ref string strVolumePath)
		{
			int lResult = Module1.GetVolumePath(nVolumeID, ref strVolumePath);
			return lResult;
		}

		public virtual int ChangeVolumeInfo(string strVolumeGUID, string strDescription, string strDirectory, int iMediaType)
		{
			int lResult = Module1.ChangeVolumeInfo(strVolumeGUID, strDescription, strDirectory, iMediaType);
			return lResult;
		}

		/// <summary>
		/// A nonzero result means success; on 0, nActiveVolumeID keeps the caller's value.
		/// </summary>
		public virtual int GetActiveVolume(string strDatabaseGUID, ref int nActiveVolumeID)
		{
			int lResult = Module1.GetActiveVolume(strDatabaseGUID, ref nActiveVolumeID);
			return lResult;
		}

		public virtual int SetActiveVolume(string strDatabaseGUID, int nActiveVolumeID)
		{
			int lResult = Module1.SetActiveVolume(strDatabaseGUID, nActiveVolumeID);
			return lResult;
		}

		/// <summary>
		/// strVolumeGUID goes in as the requested GUID and comes back replaced by the GUID the
		/// native side returns.
		/// </summary>
		public virtual int AddVolume(ref string strVolumeGUID, string strDescription, string strDirectory, int iMediaType)
		{
			int lResult = Module1.AddVolume(ref strVolumeGUID, strDescription, strDirectory, iMediaType);
			return lResult;
		}

		public virtual int RemoveVolume(int nVolumeID)
		{
			int lResult = Module1.RemoveVolume(nVolumeID);
			return lResult;
		}

		/// <summary>
		/// Fills arrDocumentGUIDs from the newline-separated GUIDs, dropping empty entries.
		/// </summary>
		public virtual int GetDatabaseGUIDs(ref string[] arrDocumentGUIDs)
		{
			int lResult = Module1.GetDatabaseGUIDs(ref arrDocumentGUIDs);
			return lResult;
		}
		#endregion
	}
}
