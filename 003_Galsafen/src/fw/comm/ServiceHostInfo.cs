/*
 * Data contract carrying a host's build number and optional extra information.
 */
using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
   [DataContractAttribute]
	public class ServiceHostInfo
	{
		#region Attributes

		/// <summary>
		/// The build number is stored in 16 bits although it is exposed as uint, so the setter
		/// keeps only the low 16 bits. For example, 70000 becomes 4464.
		/// </summary>
		private ushort buildNo;
		private InfoDict additionalData;
		
		#endregion Attributes

		#region C`tors
		
        /// <summary>
        /// MoreInfo stays null with this constructor.
        /// </summary>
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
        public uint BuildNo { get { return buildNo; } private set { buildNo = (ushort)value; } }

		[DataMemberAttribute]
		public InfoDict MoreInfo { get { return additionalData; } private set { additionalData = value; } }

		#endregion Properties
	}	
}
