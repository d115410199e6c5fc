using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
	#region Active ATC

	/// <summary>
	/// Structure for tracking an active ATC facility.
	/// </summary>
	[DataContract]
	public class ActiveATCFacility
	{
    /// <summary>
    /// The Guid is kept as its string form, for example "00000000-0000-0000-0000-000000000000" in
    /// the default "D" format.
    /// </summary>
    [DataMember]
		public Guid FrequencyID { get { return frequencyID == null ? Guid.Empty : new Guid(frequencyID); } set { frequencyID = value.ToString(); } }
		private string frequencyID;

		/// <summary>
		/// Stored as the Guid's string form, like FrequencyID.
		/// </summary>
		[DataMember]
		public Guid UserID { get { return userID == null ? Guid.Empty : new Guid(userID); } set { userID = value.ToString(); } }
		private string userID;

		[DataMember]
		public string UserName { get; set; }
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// The facility type as the service numbers it; nothing here restricts it to a defined range.
		/// </summary>
		[DataMember]
		public FacilityType Type { get { return type; } set { type = value; } }
		private FacilityType type;

		/// <summary>
		/// Single precision keeps about seven significant digits, so coordinates lose detail beyond
		/// about five decimal places.
		/// </summary>
		[DataMember]
		public float Latitude { get { return latitude; } set { latitude = value; } }
		private float latitude;

		[DataMember]
		public float Longitude { get { return longitude; } set { longitude = value; } }
		private float longitude;

		[DataMember]
		public DateTime StartTime { get; set; }

		/// <summary>
		/// Whether the ATC session found on the job board's last refresh is at this facility.
		/// </summary>
		public bool SessionActive { get; set; }

		/// <summary>
		/// The airport at the facility's position, or null when the database has none there.
		/// </summary>
		public Place Airport
		{
			get { return AviationDatabase.Instance.Airports.FirstOrDefault(p => (float)p.Position.Latitude == latitude && (float)p.Position.Longitude == longitude); }
		}
	}
	#endregion
}
