/*
 * A data-contract request whose single member, SessionID, is write-only.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
	[DataContract]
	public class ActiveATCFacilitiesRequest
	{
		[DataMember]
		public Guid SessionID { set { } }
	}
}
