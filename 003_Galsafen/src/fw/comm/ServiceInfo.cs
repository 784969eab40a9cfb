/*
 * Mutable data contract returned by the GetServiceInfo operations. It holds a full service version
 * and the host build number, both serialized through public setters.
 */
using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
    [DataContractAttribute]
    public class ServiceInfo
    {
        #region Attributes
        private uint fullServiceVersion;
        private ushort serviceHostBuildNo;
        #endregion Attributes

        #region Properties
        [DataMemberAttribute]
        public uint FullServiceVersion { get => fullServiceVersion; set => fullServiceVersion = value; }
        [DataMemberAttribute]
        public ushort ServiceHostBuildNo { get => serviceHostBuildNo; set => serviceHostBuildNo = value; }
        #endregion Properties
    }
}
