/*
 * Holds a 16-bit major and a 16-bit minor version number and packs them into one 32-bit value.
 */
using System;
using System.ServiceModel;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
    public class ServiceVersion
    {
        private ushort major;
        private ushort minor;

        public ServiceVersion(ushort major, ushort minor)
        {
            this.major = major;
            this.minor = minor;
        }

        public ushort Major
        {
            get
            {
                return major;
            }
        }

        public ushort Minor
        {
            get
            {
                return minor;
            }
        }

        public UInt32 Full
        {
            get
            {
                // The major number goes in the high half and the minor in the low half. For
                // example, 2.3 gives 131075 (0x00020003).
                return Convert.ToUInt32(((uint)major << 16) + minor);
            }
        }



    }

}
