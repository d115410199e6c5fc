using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
  [DataContract]
  public class FlightsRequest
  {
    /// <summary>
    /// DataMember on a property with only a setter; the value is discarded, so SessionID is never
    /// sent.
    /// </summary>
    [DataMember]
    public Guid SessionID { set { } }

    /// <summary>
    /// Only stored in a private field; with no getter the value is not read back out by the
    /// serializer.
    /// </summary>
    [DataMember]
    public bool PositionsOnly { set { positionsOnly = value; } }
    private bool positionsOnly;
  }
}
