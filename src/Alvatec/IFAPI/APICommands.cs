using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Alvatec.IFAPI
{
    /// <summary>
    /// What the API sends back: one or more named values, each a text (often XML itself).
    /// </summary>
    public class Commands
    {
        [XmlElement("Command")]
        public Command[] Command { get; set; }
    }

    public class Command
    {
        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// When the receiver should take the value into account, as a condition on it.
        /// </summary>
        public string Condition { get; set; }
    }

    /// <summary>
    /// The state of the program that the Status command reports.
    /// </summary>
    public class APIStatus
    {
        public bool UIIsGround { get; set; }
        public bool UIIsFlying { get; set; }
        public string UIAirspeedUnits { get; set; }
        public string UIVerticalSpeedUnits { get; set; }
        public string UIAltitudeUnits { get; set; }
        public string UILengthUnits { get; set; }
        public bool UIIsInMap { get; set; }
        public string UITemperatureUnits { get; set; }
        public string CurrentLocalTime { get; set; }
        public string AirframeName { get; set; }
        public int AirframeNumberOfEngines { get; set; }
        public string FlightName { get; set; }
        public string FlightCallsign { get; set; }
    }

    /// <summary>
    /// Where another aircraft is, as the Traffic command lists it.
    /// </summary>
    public class APITraffic
    {
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Altitude { get; set; }
    }

    /// <summary>
    /// An ATC facility open near a place, as the ATC facilities command lists it.
    /// </summary>
    public class APIATCFacility
    {
        public int FacilityType { get; set; }
        public string StationName { get; set; }
        public string AirportName { get; set; }
        public double Frequency { get; set; }
    }

    /// <summary>
    /// The weather at a place, as the weather command gives it.
    /// </summary>
    public class WeatherReport
    {
        public int Altitude { get; set; }
        public int WindDegrees { get; set; }
        public int Visibility { get; set; }
        public int WindSpeed { get; set; }
        public int Temperature { get; set; }
        public int Dewpoint { get; set; }
        public string ReportType { get; set; }
        public int Altimeter { get; set; }
        public string RadarStation { get; set; }
        public string Time { get; set; }
        public int Latitude { get; set; }
        public int Longitude { get; set; }
        public string Value { get; set; }
    }

    public static class XmlWriting
    {
        /// <summary>
        /// The object as an XML element named after its type, with no XML declaration.
        /// </summary>
        public static string WriteXML<T>(this T obj)
        {
            return Write(obj, null);
        }

        /// <summary>
        /// As WriteXML, with no namespace declarations either, so that the element can go inside
        /// another document.
        /// </summary>
        public static string WriteXMLNoRoot<T>(this T obj)
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            return Write(obj, namespaces);
        }

        static string Write<T>(T obj, XmlSerializerNamespaces namespaces)
        {
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj, namespaces);
            }
            return text.ToString();
        }
    }
}
