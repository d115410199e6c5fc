/*
 * An airline's name and radio telephony code, read from XML by the call sign page; ToString gives
 * the code followed by the name in brackets, as in T (N).
 */
namespace Alvatec.InfiniteRunway.UI
{
	public class AirlineTelephonyEntry
    {
        string name;
        string telephonyCode;

        public string Name
        {
            get
            { return name; }
            set
            { name = value; }
        }

        public string TelephonyCode
        {
            get
            { return telephonyCode; }
            set
            { telephonyCode = value; }
        }

        public override string ToString()
        {
            return telephonyCode + " (" + name + ")";
        }
    }
}
