using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
   [DataContractAttribute]
	public class ServiceHostInfo
	{
		#region Attributes

		private ushort buildNo;
		private InfoDict additionalData;
		
		#endregion Attributes

		#region C`tors
		
        public ServiceHostInfo(ushort buildNo)
		{
			this.buildNo = buildNo;
		}

		public ServiceHostInfo(ushort buildNo, InfoDict additionalData)
		{
			this.buildNo = buildNo;
			this.additionalData = additionalData;
		}
		
		#endregion C`tors

		#region Properties

		[DataMemberAttribute]
        public uint BuildNo { get { return buildNo; } }

		[DataMemberAttribute]
		public InfoDict MoreInfo { get { return additionalData; } }

		#endregion Properties
	}	
}
