/*
 * Data contract bundling a ServiceVersion, a ServiceHostInfo and optional extra information. Its
 * setters are private, so values are fixed by the constructors and restored only through
 * deserialization.
 */
using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
   [DataContractAttribute]
	public class ServiceInfoBad
	{
		#region Attributes

		private ServiceVersion version;
		private ServiceHostInfo hostInfo;
		private InfoDict additionalData;

		#endregion Attributes


		#region C`tors

		/// <summary>
		/// MoreInfo stays null with this constructor, so readers must handle a missing dictionary.
		/// </summary>
		public ServiceInfoBad(ServiceVersion version, ServiceHostInfo hostInfo)
		{
			this.version = version;
			this.hostInfo = hostInfo;
		}

		public ServiceInfoBad(ServiceVersion version, ServiceHostInfo hostInfo, InfoDict additionalData)
		{
			this.version = version;
			this.hostInfo = hostInfo;
			this.additionalData = additionalData;
		}

		#endregion C`tors


		#region Properties

		[DataMemberAttribute]
		public ServiceVersion Version { get { return version; } private set { version = value; } }

		[DataMemberAttribute]
		public ServiceHostInfo HostInfo { get { return hostInfo; } private set { hostInfo = value; } }

		[DataMemberAttribute]
		public InfoDict MoreInfo { get { return additionalData; } private set { additionalData = value; } }

		#endregion Properties
	}
}
