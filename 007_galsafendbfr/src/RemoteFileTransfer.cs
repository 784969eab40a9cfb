/*
 * Wraps the file transfer service on the client side, forwarding each call either to a service
 * proxy or to an in-process mock, chosen once by which constructor ran. Any exception is logged
 * under the calling method's name and then rethrown. Whole-file transfers are built on the
 * single-call operations: Download and UploadFile open the remote file, move it in chunks whose
 * size comes from an optional XML config file, report each chunk to the static ProgressManager,
 * and close the remote file in a finally block. In mock mode both transfers are handed entirely to
 * the mock instead. Uploads can be stopped between chunks through a cancellation token set
 * beforehand with SetCancellationToken.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using System.ServiceModel;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
  /// <summary>
  /// Client side API implementation for the file transfer service
  /// </summary>
  public class RemoteFileTransfer : IFileTransfer, IDisposable, IRemoteObject
  {
    #region helper classes

    /// <summary>
    /// Helper class to manage progress
    /// </summary>
    /// For managing the progress calculations in a thread-safe way, the class utilises static functions.
    public class ProgressManager
    {
    	#region private members
    
    	/// <summary>
    	/// Shared by the lock statements below and by Lock/Unlock, so a caller holding Lock keeps
    	/// other threads from registering, unregistering or reporting until Unlock; Monitor is
    	/// reentrant, so the same thread may still call them meanwhile.
    	/// </summary>
    	private static object m_lockObject = new object();
    	/// <summary>
    	/// Incremented before use, so the first id handed out is 1, and ids are not reused within
    	/// the process.
    	/// </summary>
    	private static Int64 m_idCounter = 0;
    
    	/// <summary>
    	/// Maps a (method, entry) pair to its observers in registration order; Tuple compares by
    	/// value, so every report for the same method and entry guid reaches one list. Being
    	/// static, it is shared by every RemoteFileTransfer instance.
    	/// </summary>
    	private static Dictionary<Tuple<Method, string>, List<Tuple<Int64, IProgressObserver>>> m_observers = new Dictionary<Tuple<Method, string>, List<Tuple<Int64, IProgressObserver>>>();
    
    	#endregion
    
    	/// <summary>
    	/// Locks the object for thread safety
    	/// </summary>
    	public static void Lock()
    	{
    		// Must be paired with Unlock on the same thread, because Monitor.Exit throws when the
    		// calling thread does not own the lock.
    		System.Threading.Monitor.Enter(m_lockObject);
    	}
    
    	/// <summary>
    	/// Unlocks the object for thread safety
    	/// </summary>
    	public static void Unlock()
    	{
    		System.Threading.Monitor.Exit(m_lockObject);
    	}
    
    	/// <summary>
    	/// Registers a progress observer
    	/// </summary>
    	/// <param name="method">The method the progress observer is interested in</param>
    	/// <param name="entry">The method parameter of the method that is of interest</param>
    	/// <param name="observer">The progress observer</param>
    	/// <returns>An Int64 that functions as identifier; needed to unregister</returns>
    	public static Int64 RegisterProgressObserver(Method method, string entry, IProgressObserver observer)
    	{
    		lock (m_lockObject)
    		{
    			Tuple<Method, string> key = new Tuple<Method, string>(method, entry);
    			// Pre-incrementing under the lock gives each registration a distinct id, which is
    			// also the value the method returns.
    			Tuple<Int64, IProgressObserver> value = new Tuple<Int64, IProgressObserver>(++m_idCounter, observer);
    
    			// The first observer for a key creates its list and later ones append, so one key
    			// can hold several observers.
    			if (!m_observers.ContainsKey(key))
    			{
    				List<Tuple<Int64, IProgressObserver>> list = new List<Tuple<Int64, IProgressObserver>>();
    				list.Add(value);
    				m_observers[key] = list;
    			}
    			else
    			{
    				m_observers[key].Add(value);
    			}
    
    			return m_idCounter;
    		}
    	}
    
    	/// <summary>
    	/// Unregisters a progress observer
    	/// </summary>
    	/// <param name="observerId">The identifier of the progress observer</param>
    	public static void UnregisterProgressObserver(Int64 observerId)
    	{
    		lock (m_lockObject)
    		{
    			// Scans every key's list; because ids are unique, the first match is the only one,
    			// and the method returns right after changing the collection instead of continuing
    			// the enumeration. An unknown id leaves the table unchanged.
    			foreach (var pair in m_observers)
    			{
    				int count = pair.Value.Count;
    				for (int index = 0; index < pair.Value.Count; ++index)
    				{
    					if (pair.Value[index].Item1 == observerId)
    					{
    						// Removing the last observer drops the whole key rather than leaving
    						// an empty list behind.
    						if (count == 1)
    						{
    							m_observers.Remove(pair.Key);
    							return;
    						}
    
    						pair.Value.RemoveAt(index);
    						return;
    					}
    				}
    			}
    		}
    	}
    
    	/// <summary>
    	/// Reports progress to the progress observer(s)
    	/// </summary>
    	/// <param name="method">Identifier of the method</param>
    	/// <param name="entry">Identifier of the entry</param>
    	/// <param name="current">Representing the number of bytes or images processed</param>
    	/// <param name="total">Representing the number of bytes or images to be processed</param>
    	public static void ReportProgress(Method method, string entry, Int64 current, Int64 total)
    	{
    		lock (m_lockObject)
    		{
    			Tuple<Method, string> key = new Tuple<Method, string>(method, entry);
    			// Reports for a pair with no observers are dropped. Observers are called
    			// synchronously in registration order while the lock is held, so a slow observer
    			// delays the transfer loop and every other thread using the manager.
    			if (m_observers.ContainsKey(key))
    			{
    				foreach (var observer in m_observers[key])
    				{
    					observer.Item2.OnProgressReported(current, total);
    				}
    			}
    		}
    	}
    };

    /// <summary>
    /// The enumeration Method represents the possible methods (identifiers)
    /// </summary>
    public enum Method
    {
    	/// <summary>
    	/// Combined with an entry guid to form the ProgressManager key; Download reports under
    	/// DownloadFile for both plain and zip downloads, and UploadFile reports under UploadFile.
    	/// </summary>
    	UploadFile = 1,
    	DownloadFile = 2
    };

    #endregion

      #region private members

    /// <summary>
    /// Set only by the mock constructor; when true every operation goes to fileTransferMock and
    /// fileTransferProxy stays null, otherwise the reverse holds.
    /// </summary>
    readonly bool mockOnly;
    readonly IFileTransferService fileTransferProxy;
    readonly IFileTransfer fileTransferMock;
    readonly ServiceVersion expectedServiceVersion;
    /// <summary>
    /// Resolved lazily by GetBufferSize to configFilename inside the application data directory,
    /// then kept for later calls.
    /// </summary>
    private string configurationFile;
    readonly string configFilename = "osisFileRepository.config";
    /// <summary>
    /// Static, so the chunk size read on the first transfer is reused by every instance for the
    /// rest of the process, and later edits to the config file are not picked up.
    /// </summary>
    private static uint? bufferSize;
    /// <summary>
    /// Holds the default token, which is never cancelled, until SetCancellationToken replaces it;
    /// only UploadFile consults it.
    /// </summary>
    private CancellationToken cancellationToken;
    
    /// <summary>
    /// Hides the parameterless constructor, so outside code must supply either a proxy or a mock.
    /// </summary>
    private RemoteFileTransfer() { }

    public RemoteFileTransfer(IFileTransferService fileTransferProxy, ServiceVersion expectedServiceVersion)
    {
      this.fileTransferProxy = fileTransferProxy;
      this.expectedServiceVersion = expectedServiceVersion;
    }

    /// <summary>
    /// Accepts the concrete mock type and stores it as IFileTransfer; setting mockOnly here is what
    /// routes every later call away from the proxy.
    /// </summary>
    public RemoteFileTransfer(FileTransferMock fileTransferMock, ServiceVersion expectedServiceVersion)
    {
      this.fileTransferMock = fileTransferMock;
      this.expectedServiceVersion = expectedServiceVersion;
      mockOnly = true;
    }
    #endregion

    /// <summary>
    /// Returns the chunk size in bytes: 1048576 unless the config file exists and contains an add
    /// element under configuration/fileTransferSettings whose key is FileTransferChunkSize, in
    /// which case the first such value wins.
    /// </summary>
    private uint GetBufferSize()
    {
      // upto 1M seems to be the default wich in this case results in a chunk size of
      // 1048576. If an alternative chunk size is needed (FROM A .CONFIG FILE), simply
      // add >add key=”FileTransferChunkSize” value=”fileTransferSettings chunk size”/< in
      // the xml config. Because this key or the config file might not exist, this should be in a try-catch block
      var chunkSize = (uint)1048576;
      if (string.IsNullOrEmpty(configurationFile))
      {
        configurationFile = Path.Combine(ConfigurationHelper.ApplicationDataDirectory, configFilename);
      }

      // A missing config file is not an error; the default size is used.
      if (!File.Exists(configurationFile))
      {
        return chunkSize;
      }

      var xdocument = XDocument.Load(configurationFile);
      // Every add element in that section must carry both key and value attributes, since both are
      // read for each element before the filter runs.
      var fileTransferSettings = xdocument.Elements("configuration").Elements("fileTransferSettings").Elements("add")
                                          .Select(x => new { Name = x.Attribute("key").Value, Value = x.Attribute("value").Value })
                                          .Where(s => s.Name == "FileTransferChunkSize").ToList();
      if (fileTransferSettings.Count > 0)
      {
        // Convert.ToUInt32 throws on text that is not a number or does not fit in 32 bits, and the
        // exception reaches the transfer method that asked for the size. For example, a value of
        // 65536 gives 64 KB chunks.
        chunkSize = Convert.ToUInt32(fileTransferSettings[0].Value);
      }
      return chunkSize;
    }

    #region IFileTransferService interface implementation

    /// <summary>
    /// Get the expected service version
    /// </summary>
    public ServiceVersion GetExpectedServiceVersion()
    {
      return expectedServiceVersion;
    }

    /// <summary>
    /// Log a fault exception
    /// </summary>
    void LogFaultException(string methodName, FaultException<FileTransferServiceFault> fe)
    {
      string label;
      string code = "unknown";
      // The label follows the error's reported category; because the cast uses as, a Specific
      // object of another class leaves the code as unknown, which is still logged.
      if (fe.Detail.ErrorCode.Specific.Method == ErrorCodeMethod.e_windows)
      {
        label = "Windows error code";
        WindowsErrorCode wErr = fe.Detail.ErrorCode.Specific as WindowsErrorCode;
        if (wErr != null)
        {
          code = wErr.Value.ToString();
        }
      }
      else
      {
        label = "IWS error code";
        IwsErrorCode iwsErr = fe.Detail.ErrorCode.Specific as IwsErrorCode;
        if (iwsErr != null)
        {
          code = iwsErr.Value.ToString();
        }
      }

      LogAnyException(methodName, fe.Detail.Message, "Caught fault exception", code, label);
    }

    /// <summary>
    /// Log an exception
    /// </summary>
    void LogException(string methodName, Exception ex)
    {
      LogAnyException(methodName, ex.Message, "Caught exception", null, null);
    }

    /// <summary>
    /// Builds one error line of the form method[ - faultLabel]: message[ - label: code], using Code
    /// when no label is given. For example, ReadFile with Access denied, Caught fault exception, 5
    /// and Windows error code logs: ReadFile - Caught fault exception: Access denied - Windows
    /// error code: 5.
    /// </summary>
    void LogAnyException(string methodName, string message, string faultLabel, string code, string specialCodeLabel)
    {
      string message1 = message;
      if (!String.IsNullOrEmpty(code))
      {
        string specialCode = String.IsNullOrEmpty(specialCodeLabel) ? "Code" : specialCodeLabel;
        message1 += " - " + specialCode + ": " + code;
      }

      ClientLogger logger = LogManager.GetClientLogger("galsafen.db.fr.RemoteFileTransfer", "fr client");

      string method = methodName;
      if (!String.IsNullOrEmpty(faultLabel))
      {
        method += " - " + faultLabel;
      }

      logger.Error(method + ": " + message1);
    }

    /// <summary>
    /// Get service information
    /// </summary>
    public ServiceInfo GetServiceInfo()
    {
      // This pattern is shared by every wrapper below: forward to the mock or the proxy, log fault
      // exceptions with their error code and other exceptions with their message, then rethrow
      // with a bare throw so callers still receive the original exception and stack trace.
      try
      {
        return mockOnly ? fileTransferMock.GetServiceInfo() : fileTransferProxy.GetServiceInfo();
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        // GetCurrentMethod().Name yields the enclosing method's own name, here GetServiceInfo,
        // which becomes the log prefix.
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Open an entry file
    /// </summary>
    public uint OpenFile(string databaseGuid, string entryGuid, string fileName, uint accessMode)
    {
      try
      {
        // The returned uint is a Windows-style status; the transfer methods below treat anything
        // other than ERROR_SUCCESS as a failure. accessMode is passed through unchanged.
        return mockOnly ? fileTransferMock.OpenFile(databaseGuid, entryGuid, fileName, accessMode) :
                          fileTransferProxy.OpenFile(databaseGuid, entryGuid, fileName, accessMode);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Open an entry file as zip
    /// </summary>
    public uint OpenFileAsZip(string databaseGuid, string entryGuid)
    {
      try
      {
        return mockOnly ? fileTransferMock.OpenFileAsZip(databaseGuid, entryGuid) :
                          fileTransferProxy.OpenFileAsZip(databaseGuid, entryGuid);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Close an entry file
    /// </summary>
    public uint CloseFile(string databaseGuid, string entryGuid, string fileName)
    {
      try
      {
        return mockOnly ? fileTransferMock.CloseFile(databaseGuid, entryGuid, fileName) :
                          fileTransferProxy.CloseFile(databaseGuid, entryGuid, fileName);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Close an entry file as zip
    /// </summary>
    public uint CloseFileAsZip(string databaseGuid, string entryGuid)
    {
      try
      {
        return mockOnly ? fileTransferMock.CloseFileAsZip(databaseGuid, entryGuid) :
                          fileTransferProxy.CloseFileAsZip(databaseGuid, entryGuid);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Read a file from an entry
    /// </summary>
    public uint ReadFile(string databaseGuid, string entryGuid, string fileName, long filePos, ref byte[] data,
                         uint count)
    {
      try
      {
        // data is passed by ref, so the callee may fill or replace the array; Download writes only
        // the first count bytes of whatever array comes back.
        return mockOnly ? fileTransferMock.ReadFile(databaseGuid, entryGuid, fileName, filePos, ref data, count) :
                          fileTransferProxy.ReadFile(databaseGuid, entryGuid, fileName, filePos, ref data, count);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Read a file from an entry as zip
    /// </summary>
    public uint ReadFileAsZip(string databaseGuid, string entryGuid, long filePos, ref byte[] data, uint count)
    {
      try
      {
        return mockOnly ? fileTransferMock.ReadFileAsZip(databaseGuid, entryGuid, filePos, ref data, count) :
                          fileTransferProxy.ReadFileAsZip(databaseGuid, entryGuid, filePos, ref data, count);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Write a file to an entry
    /// </summary>
    public uint WriteFile(string databaseGuid, string entryGuid, string fileName, long filePos, byte[] data)
    {
      try
      {
        // There is no count parameter, so the whole data array is sent; this is why UploadFile
        // shrinks the array for the final chunk.
        return mockOnly ? fileTransferMock.WriteFile(databaseGuid, entryGuid, fileName, filePos, data) :
                          fileTransferProxy.WriteFile(databaseGuid, entryGuid, fileName, filePos, data);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Delete a file from an entry
    /// </summary>
    public uint DeleteFile(string databaseGuid, string entryGuid, string fileName)
    {
      try
      {
        return mockOnly ? fileTransferMock.DeleteFile(databaseGuid, entryGuid, fileName) :
                          fileTransferProxy.DeleteFile(databaseGuid, entryGuid, fileName);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Delete all files from an entry
    /// </summary>
    public uint DeleteAllFiles(string databaseGuid, string entryGuid)
    {
      try
      {
        return mockOnly ? fileTransferMock.DeleteAllFiles(databaseGuid, entryGuid) :
                          fileTransferProxy.DeleteAllFiles(databaseGuid, entryGuid);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Obtain a listing of files of an entry
    /// </summary>
    public string[] GetFileList(string databaseGuid, string entryGuid)
    {
      try
      {
        return mockOnly ? fileTransferMock.GetFileList(databaseGuid, entryGuid) :
                          fileTransferProxy.GetFileList(databaseGuid, entryGuid);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Get the size of a file on an entry
    /// </summary>
    public Int64 GetFileSize(string databaseGuid, string entryGuid, string fileName)
    {
      try
      {
        return mockOnly ? fileTransferMock.GetFileSize(databaseGuid, entryGuid, fileName) :
                          fileTransferProxy.GetFileSize(databaseGuid, entryGuid, fileName);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Get the size of a file on an entry as zip
    /// </summary>
    public Int64 GetFileSizeAsZip(string databaseGuid, string entryGuid)
    {
      try
      {
        return mockOnly ? fileTransferMock.GetFileSizeAsZip(databaseGuid, entryGuid) :
                          fileTransferProxy.GetFileSizeAsZip(databaseGuid, entryGuid);
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
    }

    #endregion

    /// <summary>
    /// Shared by DownloadFile and DownloadFileAsZip, with asZip selecting the zip variants of open,
    /// size, read and close. Outside mock mode it returns ERROR_SUCCESS after a complete download
    /// and reports failures by throwing.
    /// </summary>
    private uint Download(string databaseGuid, string entryGuid, string srcFileName, string dstFilePath, bool asZip = false)
    {
      uint result = 574u;
      FileStream fs = null;
      bool needClose = false;
      try
      {
        // In mock mode the mock performs the whole download; the finally block still runs but has
        // nothing to close.
        if (mockOnly)
        {
          return asZip ? fileTransferMock.DownloadFileAsZip(databaseGuid, entryGuid, dstFilePath) :
                         fileTransferMock.DownloadFile(databaseGuid, entryGuid, srcFileName, dstFilePath);
        }

        // Creates the destination's parent directory when it is missing; a bare file name has no
        // directory part and is opened relative to the current directory.
        string dir = Path.GetDirectoryName(dstFilePath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
          Directory.CreateDirectory(dir);
        }

        // Download and upload pass different access-mode constants to OpenFile; the remote file is
        // opened before the local destination file is created.
        result = asZip ? OpenFileAsZip(databaseGuid, entryGuid) : OpenFile(databaseGuid, entryGuid, srcFileName, 0x80000000u);
        // A non-success status is wrapped in a fault carrying that code, so the catch below logs
        // it with its Windows error code and rethrows it.
        if (result != (uint)WindowsError.ERROR_SUCCESS)
        {
          throw new FaultException<FileTransferServiceFault>(
              new FileTransferServiceFault(new ErrorCode(new WindowsErrorCode(result))));
        }

        // Set only after a successful open, so the finally block closes the remote file only when
        // it was actually opened, including when a later read fails.
        needClose = true;

        if (!bufferSize.HasValue)
        {
          bufferSize = GetBufferSize();
        }

        uint chunkSize = bufferSize.Value;
        byte[] data = new byte[chunkSize];
        // FileMode.Create truncates an existing destination file.
        fs = File.Open(dstFilePath, FileMode.Create);
        using (var writer = new BinaryWriter(fs))
        {
          // The size is fetched from the service up front, and the loop stops when that total is
          // reached rather than on a short read.
          Int64 total = asZip ? GetFileSizeAsZip(databaseGuid, entryGuid) : GetFileSize(databaseGuid, entryGuid, srcFileName);
          Int64 readFileOffset = 0;
          while (total > readFileOffset)
          {
            // For example, a total of 2,500,000 with a 1,048,576-byte chunk reads 1,048,576, then
            // 1,048,576, then 402,848 bytes. A total of 0 skips the loop and leaves an empty
            // destination file.
            uint bytesToRead = (uint)Math.Min(total - readFileOffset, chunkSize);
            result = asZip ? ReadFileAsZip(databaseGuid, entryGuid, readFileOffset, ref data, bytesToRead) :
                               ReadFile(databaseGuid, entryGuid, srcFileName, readFileOffset, ref data, bytesToRead);
            if (result != (uint)WindowsError.ERROR_SUCCESS)
            {
              throw new FaultException<FileTransferServiceFault>(
                  new FileTransferServiceFault(new ErrorCode(new WindowsErrorCode(result))));
            }

            writer.Write(data, 0, (int)bytesToRead);
            readFileOffset += bytesToRead;

            // Progress is keyed by entry guid, not file name, so observers of an entry see every
            // download from it; current is the running byte count, for example 1,048,576 of
            // 2,500,000 after the first chunk.
            RemoteFileTransfer.ProgressManager.ReportProgress(RemoteFileTransfer.Method.DownloadFile, entryGuid, readFileOffset, total);
          }
        }

        result = (uint)WindowsError.ERROR_SUCCESS;
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        // Failures from nested wrappers such as ReadFile were already logged under their own
        // names; here they are logged a second time under Download, not DownloadFile.
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
      finally
      {
        if (fs != null)
        {
          fs.Close();
        }

        // The status returned by the remote close is not checked.
        if (needClose)
        {
          if (asZip)
          {
            CloseFileAsZip(databaseGuid, entryGuid);
          }
          else
          {
            CloseFile(databaseGuid, entryGuid, srcFileName);
          }

        }
      }

      return result;
    }

    /// <summary>
    /// Download a file from an entry
    /// </summary>
    public uint DownloadFile(string databaseGuid, string entryGuid, string srcFileName, string dstFilePath)
    {
      return Download(databaseGuid, entryGuid, srcFileName, dstFilePath);
    }

    /// <summary>
    /// Download an entry as zip
    /// </summary>
    public uint DownloadFileAsZip(string databaseGuid, string entryGuid, string dstFilePath)
    {
      // An empty source name is passed because the zip path addresses the whole entry and does not
      // use it.
      return Download(databaseGuid, entryGuid, "", dstFilePath, true);
    }

    /// <summary>
    /// Set cancellation token - used to cancel the upload
    /// </summary>
    /// <param name="token"></param>
    public void SetCancellationToken(CancellationToken token)
    {
        // Stored per instance and applied to every later upload until it is replaced.
        this.cancellationToken = token;
    }

    /// <summary>
    /// Upload a file to an entry
    /// </summary>
    public uint UploadFile(string databaseGuid, string entryGuid, string srcFilePath, string dstFileName)
    {
      // early exit if the cancellation token has been cancelled
      if(cancellationToken.IsCancellationRequested)
          return (uint)WindowsError.ERROR_CANCELLED;
 
      uint result = 574u;
      FileStream fs = null;
      bool needClose = false;
      try
      {
        // The mock is reached only after the cancellation check above, and then handles the whole
        // upload itself.
        if (mockOnly)
        {
          return fileTransferMock.UploadFile(databaseGuid, entryGuid, srcFilePath, dstFileName);
        }

        if (!bufferSize.HasValue)
        {
          bufferSize = GetBufferSize();
        }

        uint chunkSize = bufferSize.Value;
        byte[] data = new byte[chunkSize];

        // The remote destination is opened before the local source, so a missing source file fails
        // after the remote open; the finally block still closes the remote file in that case.
        result = OpenFile(databaseGuid, entryGuid, dstFileName, 0x40000000u);
        if (result != (uint)WindowsError.ERROR_SUCCESS)
        {
          throw new FaultException<FileTransferServiceFault>(
              new FileTransferServiceFault(new ErrorCode(new WindowsErrorCode(result))));
        }
        needClose = true;

        // FileShare.Read lets other processes read the source during the upload but not open it
        // for writing.
        fs = File.Open(srcFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        using (var reader = new BinaryReader(fs))
        {
          Int64 total = fs.Length;
          Int64 writeFileOffset = 0;
          while (total > writeFileOffset)
          {
              // Checked before each chunk; a cancel ends the loop with ERROR_CANCELLED, leaving
              // the chunks already sent in the remote file, which the finally block then closes.
              if(cancellationToken.IsCancellationRequested)
              {
                  result = (uint)WindowsError.ERROR_CANCELLED;
                  break;
              }

            uint bytesToWrite = (uint)Math.Min(total - writeFileOffset, chunkSize);
              // WriteFile sends the whole array, so the final short chunk gets an array of exactly
              // its size. For example, 2,500,000 bytes with a 1,048,576-byte chunk sends two full
              // buffers and then a new 402,848-byte array.
              if (bytesToWrite < bufferSize)
              {
                  data = new byte[bytesToWrite];
              }

              reader.Read(data, 0, (int) bytesToWrite);
              result = WriteFile(databaseGuid, entryGuid, dstFileName, writeFileOffset, data);
              if (result != (uint)WindowsError.ERROR_SUCCESS)
              {
                throw new FaultException<FileTransferServiceFault>(
                    new FileTransferServiceFault(new ErrorCode(new WindowsErrorCode(result))));
              }
              writeFileOffset += bytesToWrite;
              
              RemoteFileTransfer.ProgressManager.ReportProgress(RemoteFileTransfer.Method.UploadFile, entryGuid, writeFileOffset, total);
          }
        }

        // Only a normal end of the loop is reported as ERROR_SUCCESS; a cancel keeps
        // ERROR_CANCELLED, which is returned rather than thrown.
        if (result != (uint)WindowsError.ERROR_CANCELLED)
        {
            result = (uint)WindowsError.ERROR_SUCCESS;
        }
      }
      catch (FaultException<FileTransferServiceFault> fe)
      {
        LogFaultException(System.Reflection.MethodBase.GetCurrentMethod().Name, fe);
        throw;
      }
      catch (Exception ex)
      {
        LogException(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
        throw;
      }
      finally
      {
        if (fs != null)
        {
          fs.Close();
        }

        if (needClose)
        {
          // Closes the remote file whether the upload finished, was cancelled, or failed after the
          // open.
          CloseFile(databaseGuid, entryGuid, dstFileName);
        }
      }

      return result;
    }

    #region IDisposable Support

    private bool disposedValue = false;

    /// <summary>
    /// Releases the proxy channel once, and repeated calls do nothing; the mock is not disposed
    /// here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          if (fileTransferProxy != null)
          {
            ConfigurableChannelCreator<IFileTransferService>.DisposeChannel(fileTransferProxy);
          }
        }

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }
    #endregion
  }
}
