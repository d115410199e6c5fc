/*
 * Serializable crash record holding a message, version, time, last log lines, device, extra
 * information and user id, each stored as given.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud
{
	[DataContractAttribute()]
	public class CrashReport
	{
		private string MyMessage;
		private string MyVersion;
		private string MyLastLog;
		private string MyDevice;
		private string MyUserID;

		[DataMemberAttribute()]
		public string Message
		{
			get { return MyMessage; }
			set { MyMessage = value; }
		}

		[DataMemberAttribute()]
		public string Version
		{
			get { return MyVersion; }
			set { MyVersion = value; }
		}

		/// <summary>
		/// Time and AdditionalInfo are auto-properties, while the other members have named backing
		/// fields; all of them serialize under their property names.
		/// </summary>
		[DataMemberAttribute()]
		public DateTime Time { get; set; }

		[DataMemberAttribute()]
		public string LastLog
		{
			get { return MyLastLog; }
			set { MyLastLog = value; }
		}

		[DataMemberAttribute()]
		public string Device
		{
			get { return MyDevice; }
			set { MyDevice = value; }
		}

		[DataMemberAttribute()]
		public string AdditionalInfo { get; set; }

		[DataMemberAttribute()]
		public string UserID
		{
			get { return MyUserID; }
			set { MyUserID = value; }
		}
	}
}
