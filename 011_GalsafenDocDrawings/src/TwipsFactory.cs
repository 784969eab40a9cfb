/*
 * Builds ITwips values by reflection from a configurable type, so InstanceType has to be set
 * before Create is called.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public class TwipsFactory
    {
        private static Type instanceType;

        public static ITwips Create(UInt32 value)
        {
            // Activator looks for a constructor that takes one UInt32, and the as-cast gives null
            // if the type does not implement ITwips.
            return Activator.CreateInstance(instanceType, value) as ITwips;
        }

        public static Type InstanceType
        {
            get { return instanceType; }
            set { instanceType = value; }
        }
    }
}
