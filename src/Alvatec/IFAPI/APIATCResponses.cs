/*
 * Data contracts for a list of aircraft. APIATCAirplanes wraps an array of APIATCAirplane, and
 * each APIATCAirplane carries a position, motion values and string identifiers. Only the
 * [DataMember] properties are serialized, under their own property names because no Name is given,
 * and each of them reads and writes a plain backing field.
 */
using System.Runtime.Serialization;

namespace Alvatec.IFAPI
{
    [DataContract()]
    public class APIATCAirplanes
    {
        /// <summary>
        /// Starts null and nothing here fills it, so the array is null unless the caller assigns
        /// one.
        /// </summary>
        private APIATCAirplane[] _airplanes;

        [DataMember]
        public APIATCAirplane[] Airplanes { get { return _airplanes; } set { _airplanes = value; } }
    }

    [DataContract()]
    public class APIATCAirplane
    {
        /// <summary>
        /// Latitude and longitude are doubles and altitude is a float. No setter checks a unit or a
        /// range.
        /// </summary>
        private double _latitude;
        private double _longitude;
        private float _altitude;
        private int _verticalSpeed;
        private int _heading;
        private int _velocity;
        private string _name;
        /// <summary>
        /// Four separate string identifiers. Nothing here relates them or requires any of them to
        /// be non-null.
        /// </summary>
        private string _id;
        private string _flightId;
        private string _liveryId;
        private string _userId;

        [DataMember]
        public double Latitude { get { return _latitude; } set { _latitude = value; } }

        [DataMember]
        public double Longitude { get { return _longitude; } set { _longitude = value; } }

        [DataMember]
        public float Altitude { get { return _altitude; } set { _altitude = value; } }

        [DataMember]
        public int VerticalSpeed { get { return _verticalSpeed; } set { _verticalSpeed = value; } }

        [DataMember]
        public int Heading { get { return _heading; } set { _heading = value; } }

        [DataMember]
        public int Velocity { get { return _velocity; } set { _velocity = value; } }

        [DataMember]
        public string Name { get { return _name; } set { _name = value; } }

        [DataMember]
        public string ID { get { return _id; } set { _id = value; } }

        [DataMember]
        public string FlightID { get { return _flightId; } set { _flightId = value; } }

        [DataMember]
        public string LiveryID { get { return _liveryId; } set { _liveryId = value; } }

        [DataMember]
        public string UserID { get { return _userId; } set { _userId = value; } }
    }
}
