/*
 * Packs a major and a minor version into one serialized 32-bit value and unpacks them on read.
 */
using System;
using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
   [DataContractAttribute]
   public class ServiceVersion
   {
      #region private

      private uint version;
      private InfoDict additionalData;

      #endregion private

      private void SetVersion(ushort major, ushort minor)
      {
         // Major fills the high 16 bits and minor the low 16 bits. For example, 2 and 5 give
         // 131077 (0x00020005), from which Major reads 2 and Minor reads 5. The sum always fits,
         // since the largest possible result is 0xFFFFFFFF.
         version = Convert.ToUInt32(((uint)major << 16) + minor);
      }

      public ServiceVersion(ushort major, ushort minor)
      {
         SetVersion(major, minor);
      }

      public ServiceVersion(ushort major, ushort minor, InfoDict additionalData)
      {
         SetVersion(major, minor);

         this.additionalData = additionalData;
      }

      [DataMemberAttribute]
      public uint FullVersion { get { return version; } private set { version = value; } }

      [DataMemberAttribute]
      public InfoDict MoreInfo { get { return additionalData; } private set { additionalData = value; } }

      public ushort Major { get { return Convert.ToUInt16((version >> 16) & 0xFFFF); } }

      public ushort Minor { get { return Convert.ToUInt16(version & 0xFFFF); } }

   }
}
