/*
 * Pairs a type with a contract string as a value key: equality compares both parts, the hash
 * combines both, and the operators route through the typed Equals so identifiers can key
 * dictionaries.
 */
using System;

namespace galsafen.fw.comm
{
    public class CommunicationObjectIdentifier : IEquatable<CommunicationObjectIdentifier>
    {
        #region Private Data Members

        private Type communicationObjectType;
        private string contract;

        #endregion

        #region Constructors

        public CommunicationObjectIdentifier(Type communicationObjectType, string contract)
        {
            this.communicationObjectType = communicationObjectType;
            this.contract = contract;
        }

        #endregion

        #region Public Properties

        public Type CommunicationObjectType
        {
            get { return this.communicationObjectType; }
        }

        public string Contract
        {
            get { return this.contract; }
        }

        #endregion

        #region IEquatable Methods

        /// <summary>
        /// Two identifiers match only when both the type and the contract string are equal; a null
        /// argument never matches.
        /// </summary>
        public bool Equals(CommunicationObjectIdentifier other)
        {
            if(other == null)
            {
                return false;
            }

            return this.communicationObjectType.Equals(other.CommunicationObjectType)
                && this.contract.Equals(other.Contract);
        }

        /// <summary>
        /// A null argument yields false through the base comparison, while any object that is not
        /// an identifier throws InvalidCastException.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return base.Equals(obj);
            }
            
            if (!(obj is CommunicationObjectIdentifier))
            {
                throw new InvalidCastException("The 'obj' argument is not a CommunicationObjectIdentifier object.");
            }

            return Equals(obj as CommunicationObjectIdentifier);
        } 

        /// <summary>
        /// Each part's hash is halved before adding so the sum stays within int range; for hashes
        /// 10 and 7 the result is 5 + 3 = 8.
        /// </summary>
        public override int GetHashCode()
        {
            return this.communicationObjectType.GetHashCode()/2 + this.contract.GetHashCode()/2;  
        }

        #endregion

        #region Overridden Operators

        /// <summary>
        /// The same reference, including both being null, counts as equal; a null left side against
        /// a non-null right is unequal; otherwise the typed Equals decides.
        /// </summary>
        public static bool operator == (CommunicationObjectIdentifier objectId1, CommunicationObjectIdentifier objectId2)
        {
            if((object)objectId1 == (object)objectId2)
            {
                return true;
            }

            if((object)objectId1 == null) 
            {
                return false;
            }

            return objectId1.Equals(objectId2);
        }

        public static bool operator != (CommunicationObjectIdentifier objectId1, CommunicationObjectIdentifier objectId2)
        {
            return !(objectId1 == objectId2);
        }
        
        #endregion
    }
}
