namespace Alvatec.InfiniteRunway.UI
{
	/// <summary>
	/// Links an airline name to its spoken telephony code.
	/// </summary>
	public class AirlineTelephonyEntry
    {
        string name;
        string telephonyCode;

        public string Name
        {
            set
            { name = value; }
        }

        public string TelephonyCode
        {
            set
            { telephonyCode = value; }
        }
    }
}
