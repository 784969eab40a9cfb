/*
 * Process-wide registry of service hosts keyed by contract name, built on
 * CommunicationObjectStateManager. Each contract string is wrapped in an identifier of type
 * ServiceHost, so a second host for the same contract is rejected when inserted. Open and Close
 * act on the host registered for that contract.
 */
using System;
using System.ServiceModel;

namespace galsafen.fw.comm
{
  #region ServiceHostStateManager

  public sealed class ServiceHostStateManager : CommunicationObjectStateManager
  {
    private static volatile ServiceHostStateManager instance;
    private static object thisLock = new object();

    private ServiceHostStateManager()
    {
    }

    public static ServiceHostStateManager Instance
    {
      get
      {
        // Creation happens under the lock, so concurrent first calls all get one instance.
        lock (thisLock)
        {
          if (instance == null)
          {
            instance = new ServiceHostStateManager();
          }
        }

        return instance;
      }
    }


    public void InsertServiceHost(string contract, ServiceHost serviceHost)
    {
      CommunicationObjectIdentifier objectIdentifier = new CommunicationObjectIdentifier(typeof(ServiceHost), contract);
      InsertCommunicationObject(objectIdentifier, serviceHost);
    }



    public void Open(string contract)
    {
      CommunicationObjectIdentifier identifier = new CommunicationObjectIdentifier(typeof(ServiceHost), contract);
      Open(identifier);
    }



    public void Close(string contract)
    {
      CommunicationObjectIdentifier identifier = new CommunicationObjectIdentifier(typeof(ServiceHost), contract);
      // The one-argument Close uses WCF's default close timeout.
      Close(identifier);
    }

    public void Close(string contract, TimeSpan timeSpan)
    {
      CommunicationObjectIdentifier identifier = new CommunicationObjectIdentifier(typeof(ServiceHost), contract);
      Close(identifier, timeSpan);
    }
  }
  #endregion
}
