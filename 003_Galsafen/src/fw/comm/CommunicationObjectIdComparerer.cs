/*
 * Supplies the key rule for dictionaries of communication objects: equality comes from the
 * identifier's == operator and hashing from its GetHashCode, and a null identifier is rejected.
 */
using System;
using System.Collections.Generic;

namespace galsafen.fw.comm
{

	#region CommunicationObjectIdComparerer

	public class CommunicationObjectIdComparerer : IEqualityComparer<CommunicationObjectIdentifier>
	{
		public bool Equals(CommunicationObjectIdentifier objectId1, CommunicationObjectIdentifier objectId2)
		{
			return objectId1 == objectId2;
		}

		public int GetHashCode(CommunicationObjectIdentifier objectId)
		{
			if (objectId == null)
			{
				throw new ArgumentNullException();
			}

			return objectId.GetHashCode();
		}
	}

	#endregion

}
