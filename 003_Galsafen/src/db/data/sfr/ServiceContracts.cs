/*
 * Declares two WCF service contracts: one for managing storage volumes and moving documents
 * between them, and one for listing log files and reading the current log. Both expose
 * GetServiceInfo, which returns the service's version data.
 */
using System.ServiceModel;

namespace db.data.sfr
{

	#region Services related to SmartFileReview services
	#region IVolumeService - Service Contract	
	/// <summary>
	/// Every operation here except GetServiceInfo returns an int result. Outputs come back through
	/// ref parameters: WCF sends the argument to the service and returns the value the service
	/// assigned, so callers read the output from the same variable. Document moves are split into
	/// copy, rollback and commit operations, and each takes the database GUID, the document GUIDs
	/// and one volume GUID.
	/// </summary>
	[ServiceContract()]
	public interface IVolumeService
	{
		/// <summary>
		/// Returns a ServiceInfo data contract that holds the full service version and the host
		/// build number.
		/// </summary>
		[OperationContract()]
		galsafen.fw.comm.ServiceInfo GetServiceInfo();

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetBaseDirectory(ref string strBaseDirectory);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetVolumesInfoXML(ref string strXMLVolumesInfo);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetVolumeIDs(ref int[] arrVolumeIDs);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int IsVolumeUsed(int nVolumeID, ref bool bUsed);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetVolumePath(int nVolumeID, ref string strVolumePath);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int ChangeVolumeInfo(string strVolumeGUID, string strDescription, string strDirectory, int iMediaType);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetActiveVolume(string strDatabaseGUID, ref int nActiveVolumeID);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int SetActiveVolume(string strDatabaseGUID, int nActiveVolumeID);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int IsDirectoryWritable(string strDirectory);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int AddVolume(ref string strVolumeGUID, string strDescription, string strDirectory, int iMediaType);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int RemoveVolume(int nVolumeID);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int GetDatabaseGUIDs(ref string[] arrDocumentGUIDs);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int MoveDocumentsStepCopy(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeCopyTo);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int MoveDocumentsRollback(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeDeleteFrom);

		/// <summary>
		/// SOAP-Methode
		/// </summary>
		[OperationContract()]
		int MoveDocumentsCommit(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeMoveTo);
	}
	#endregion

    #region ILogFileService - Service Contract
    /// <summary>
    /// Read-only log access. One operation lists log files as a string array, and the other returns
    /// a whole log's content as a single string, with no paging in the contract.
    /// </summary>
    [ServiceContract()]
    public interface ILogFileService
    {
        [OperationContract()]
        galsafen.fw.comm.ServiceInfo GetServiceInfo();

		[OperationContract]
		string[] GetXVLogFiles();
		
        [OperationContract]
		string ReadCurrentLogFileContent();
	}
    #endregion
    #endregion
}
