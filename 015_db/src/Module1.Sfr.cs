/*
 * Wraps the native database and log exports in internal static methods that adapt ref parameters,
 * array counts and newline-separated lists. The imports use default string marshaling, which is
 * ANSI because no CharSet is set. For each out string the marshaler frees the returned native
 * buffer with CoTaskMemFree, so the native side must allocate it with CoTaskMemAlloc. The wrappers
 * hand back the native int code as is, except GetVolumeIDs, which reduces it to 1 or 0, and the
 * two log readers, which drop it.
 */
using System;
using System.Runtime.InteropServices;

// The native database layer's entry points behind VolumeService, LogFileService and CRebuildDatabase,
// with the glue that hands managed strings and arrays to them and back.
internal partial class Module1
{
    /// <summary>
    /// The rebuild calls take a CInitModule pointer of the kind InitInstance returns; this field is
    /// null until assigned.
    /// </summary>
    internal unsafe static CInitModule* g_pInitModule;

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CInitModule* InitInstance();

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int BeginRebuild(CInitModule* p0);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void AfterRebuild(CInitModule* p0);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void StopRebuild(CInitModule* p0);

    /// <summary>
    /// Each ref int goes as a pointer to the caller's variable, so the native side reads the
    /// incoming value and writes the progress back in place.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int GetRebuildProgress(CInitModule* p0, ref int entryProgress, ref int totalEntries, ref int volumeProgress, ref int totalVolumes);

    /// <summary>
    /// The string array goes as an array of ANSI string pointers with nDocuments as its count, so
    /// the two must agree.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int FirstStep(string strDatabaseGUID, string[] arrDocumentGUIDs, int nDocuments, string strGUIDVolumeCopyTo);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int Rollback(string strDatabaseGUID, string[] arrDocumentGUIDs, int nDocuments, string strGUIDVolumeDeleteFrom);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int Commit(string strDatabaseGUID, string[] arrDocumentGUIDs, int nDocuments, string strGUIDVolumeMoveTo);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetBaseDirectory(out string strBaseDirectory);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetVolumesInfoXML(out string strXMLVolumesInfo);

    /// <summary>
    /// An int[] is blittable and is pinned for the call, so the native side fills the caller's
    /// array directly; nMax gives the number of slots.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetVolumeIDs(int[] arrVolumeIDs, int nMax);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbIsVolumeUsed(int nVolumeID, out int bUsed);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetVolumePath(int nVolumeID, out string strVolumePath);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbChangeVolumeInfo(string strVolumeGUID, string strDescription, string strDirectory, int iMediaType);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetActiveVolume(string strDatabaseGUID, out int nActiveVolumeID);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbSetActiveVolume(string strDatabaseGUID, int nActiveVolumeID);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbAddVolume(string strVolumeGUID, out string strNewVolumeGUID, string strDescription, string strDirectory, int iMediaType);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbRemoveVolume(int nVolumeID);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int dbGetDatabaseGUIDs(out string strDatabaseGUIDs);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int logGetXVLogFiles(out string strLogFiles);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int logReadCurrentLogFileContent(out string strContent);

    /// <summary>
    /// Takes the count from the array; a null array gives a count of 0 and a null pointer.
    /// </summary>
    internal static int FirstStep(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeCopyTo)
    {
        return FirstStep(strDatabaseGUID, arrDocumentGUIDs, arrDocumentGUIDs?.Length ?? 0, strGUIDVolumeCopyTo);
    }

    internal static int Rollback(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeDeleteFrom)
    {
        return Rollback(strDatabaseGUID, arrDocumentGUIDs, arrDocumentGUIDs?.Length ?? 0, strGUIDVolumeDeleteFrom);
    }

    internal static int Commit(string strDatabaseGUID, string[] arrDocumentGUIDs, string strGUIDVolumeMoveTo)
    {
        return Commit(strDatabaseGUID, arrDocumentGUIDs, arrDocumentGUIDs?.Length ?? 0, strGUIDVolumeMoveTo);
    }

    /// <summary>
    /// The parameter is ref here but out in the import, so the incoming text is ignored and
    /// replaced by whatever the native call returns.
    /// </summary>
    internal static int GetBaseDirectory(ref string strBaseDirectory)
    {
        return dbGetBaseDirectory(out strBaseDirectory);
    }

    internal static int GetVolumesInfoXML(ref string strXMLVolumesInfo)
    {
        return dbGetVolumesInfoXML(out strXMLVolumesInfo);
    }

    internal static int GetVolumeIDs(ref int[] arrVolumeIDs)
    {
        // The first call, with no buffer and a limit of 0, is taken as the number of volume IDs.
        int n = dbGetVolumeIDs(null, 0);
        // A negative count would make this allocation throw OverflowException.
        arrVolumeIDs = new int[n];
        // Returns 1 only when the fill reports the same count. For example, 3 then 3 gives 1,
        // while 3 then 2 gives 0.
        return dbGetVolumeIDs(arrVolumeIDs, n) == n ? 1 : 0;
    }

    internal static int IsVolumeUsed(int nVolumeID, ref bool bUsed)
    {
        int lResult = dbIsVolumeUsed(nVolumeID, out int used);
        // Any nonzero int counts as used, and bUsed is set even when the call reports failure.
        bUsed = used != 0;
        return lResult;
    }

    internal static int GetVolumePath(int nVolumeID, ref string strVolumePath)
    {
        return dbGetVolumePath(nVolumeID, out strVolumePath);
    }

    internal static int ChangeVolumeInfo(string strVolumeGUID, string strDescription, string strDirectory, int iMediaType)
    {
        return dbChangeVolumeInfo(strVolumeGUID, strDescription, strDirectory, iMediaType);
    }

    internal static int GetActiveVolume(string strDatabaseGUID, ref int nActiveVolumeID)
    {
        int lResult = dbGetActiveVolume(strDatabaseGUID, out int id);
        // Here nonzero means success: only then is the ID copied out, so on 0 the caller's value
        // stays as it was. For example, with a result of 1 and an id of 7, nActiveVolumeID becomes
        // 7.
        if (lResult != 0)
            nActiveVolumeID = id;
        return lResult;
    }

    internal static int SetActiveVolume(string strDatabaseGUID, int nActiveVolumeID)
    {
        return dbSetActiveVolume(strDatabaseGUID, nActiveVolumeID);
    }

    internal static int AddVolume(ref string strVolumeGUID, string strDescription, string strDirectory, int iMediaType)
    {
        // The same variable is both input and output: its current GUID is marshaled in first, then
        // replaced by the GUID the native side returns.
        return dbAddVolume(strVolumeGUID, out strVolumeGUID, strDescription, strDirectory, iMediaType);
    }

    internal static int RemoveVolume(int nVolumeID)
    {
        return dbRemoveVolume(nVolumeID);
    }

    internal static int GetDatabaseGUIDs(ref string[] arrDocumentGUIDs)
    {
        int lResult = dbGetDatabaseGUIDs(out string guids);
        // A null string from the native side would make Lines throw NullReferenceException before
        // the code is returned.
        arrDocumentGUIDs = Lines(guids);
        return lResult;
    }

    internal static string[] GetXVLogFiles()
    {
        // The native result code is discarded; only the list reaches the caller.
        logGetXVLogFiles(out string files);
        return Lines(files);
    }

    internal static string ReadCurrentLogFileContent()
    {
        logReadCurrentLogFileContent(out string content);
        return content;
    }

    private static string[] Lines(string text)
    {
        // Splits on '\n' only and drops empty entries, so "a\n\nb\n" gives ["a", "b"], while
        // "a\r\nb" gives ["a\r", "b"] and keeps the carriage return.
        return text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
