/*
 * A two-value result code, OK as 0 and Error as 1, which data contract serialization writes by
 * member name.
 */
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using Alvatec.InfiniteRunway;

namespace Alvatec.IFAPI
{
    [DataContract]
    public enum APIResult
    {
        [EnumMember]
        OK = 0,
        [EnumMember]
        Error = 1,
    }
}
