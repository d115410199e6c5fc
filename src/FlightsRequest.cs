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
    /// Whether only the flights' positions are asked for.
    /// </summary>
    [DataMember]
    public bool PositionsOnly { get { return positionsOnly; } set { positionsOnly = value; } }
    private bool positionsOnly;
  }
}
