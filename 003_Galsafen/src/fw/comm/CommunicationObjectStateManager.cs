/*
 * Base class for registries that map an identifier to one WCF communication object and open or
 * close that object by identifier. Every method takes a per-instance lock, so Open and Close hold
 * it while the WCF call runs and block other callers until it returns. Failures surface as
 * CommunicationObjectStateManagerException, with the original exception kept inside.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;

namespace galsafen.fw.comm
{

	#region CommunicationObjectStateManager

	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
	public abstract class CommunicationObjectStateManager
	{
		protected CommunicationObjectStateManager()
		{
			// The custom comparer decides key equality, and each identifier maps to at most one
			// object.
			objectDictionary = new Dictionary<CommunicationObjectIdentifier, ICommunicationObject>(new CommunicationObjectIdComparerer());
		}



		protected void InsertCommunicationObject(CommunicationObjectIdentifier objectId, ICommunicationObject communicationObject)
		{
			lock (thisLock)
			{
				// ContainsValue scans every entry, so insertion cost grows with the number of
				// registered objects. The two checks together keep both identifiers and objects
				// unique.
				if (objectDictionary.ContainsValue(communicationObject))
				{
					throw new CommunicationObjectStateManagerException("Communication object cannot be inserted twice.");
				}

				if (objectDictionary.ContainsKey(objectId))
				{
					throw new CommunicationObjectStateManagerException("Communication object cannot be inserted twice.");
				}

				objectDictionary[objectId] = communicationObject;
			}
		}



		protected void Open(CommunicationObjectIdentifier objectId)
		{
			lock (thisLock)
			{
				if (!objectDictionary.ContainsKey(objectId))
				{
					// This is thrown before the try block, so a missing entry is reported as not
					// found rather than wrapped as an open failure.
					throw new CommunicationObjectStateManagerException(string.Format("Communication object not found (type {0}, contract {1}).", objectId.CommunicationObjectType.ToString(), objectId.Contract.ToString()));
				}

				try
				{
					ICommunicationObject obj = objectDictionary[objectId];
					CommunicationState stat = obj.State;
					// Objects that are already opened or opening are left alone, so repeated Open
					// calls are harmless. A closed object stays registered, and WCF refuses to
					// reopen it, which ends in the wrapped exception below.
					if (stat != CommunicationState.Opened && stat != CommunicationState.Opening)
						obj.Open();
				}
				catch (AddressAccessDeniedException e)
				{
					throw new CommunicationObjectStateManagerException("Communication object could not be opened due to missing access rights. Using command line tool \"netsh http add urlacl\" may help. See details in inner System.ServiceModel.AddressAccessDeniedException.", e);
				}
				catch (Exception e)
				{
					throw new CommunicationObjectStateManagerException("Communication object could not be opened. See details in InnerException.", e);
				}
			}
		}



		protected void Close(CommunicationObjectIdentifier objectId)
		{
			Close(objectId, default(TimeSpan));
		}

		protected void Close(CommunicationObjectIdentifier objectId, TimeSpan timeSpan)
		{
			lock (thisLock)
			{
				if (!objectDictionary.ContainsKey(objectId))
				{
					throw new CommunicationObjectStateManagerException(string.Format("Communication object not found (type {0}, contract {1}).", objectId.CommunicationObjectType.ToString(), objectId.Contract.ToString()));
				}

				try
				{
					ICommunicationObject obj = objectDictionary[objectId];

					CommunicationState stat = obj.State;
					if (stat != CommunicationState.Closed && stat != CommunicationState.Closing)
					{
						// Zero ticks, as passed by the one-argument overload, selects WCF's own
						// default close timeout. Any other value is passed on as the timeout.
						if (timeSpan.Ticks == 0)
						{
							obj.Close();
						}
						else
						{
							obj.Close(timeSpan);
						}
					}
				}
				catch (Exception e)
				{
					throw new CommunicationObjectStateManagerException("Communication object could not be closed. See details in InnerException.", e);
				}
			}
		}

		Dictionary<CommunicationObjectIdentifier, ICommunicationObject> objectDictionary;
		object thisLock = new object();
	}

	#endregion

}
