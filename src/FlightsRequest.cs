using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
  [DataContract]
  public class FlightsRequest
  {
    /// <summary>
    /// The session whose flights are asked for.
    /// </summary>
    [DataMember]
    public Guid SessionID { get; set; }

    /// <summary>
    /// Only stored in a private field; with no getter the value is not read back out by the
    /// serializer.
    /// </summary>
    [DataMember]
    public bool PositionsOnly { set { positionsOnly = value; } }
    private bool positionsOnly;
  }
}
