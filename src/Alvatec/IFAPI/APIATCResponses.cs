using System.Runtime.Serialization;

namespace Alvatec.IFAPI
{
    [DataContract()]
    public class APIATCAirplanes
    {
        private APIATCAirplane[] _airplanes;

        [DataMember]
        public APIATCAirplane[] Airplanes { set { _airplanes = value; } }
    }

    [DataContract()]
    public class APIATCAirplane
    {
        private double _latitude;
        private double _longitude;
        private float _altitude;
        private int _verticalSpeed;
        private int _heading;
        private int _velocity;
        private string _name;
        private string _id;
        private string _flightId;
        private string _liveryId;
        private string _userId;

        [DataMember]
        public double Latitude { set { _latitude = value; } }

        [DataMember]
        public double Longitude { set { _longitude = value; } }

        [DataMember]
        public float Altitude { set { _altitude = value; } }

        [DataMember]
        public int VerticalSpeed { set { _verticalSpeed = value; } }

        [DataMember]
        public int Heading { set { _heading = value; } }

        [DataMember]
        public int Velocity { set { _velocity = value; } }

        [DataMember]
        public string Name { set { _name = value; } }

        [DataMember]
        public string ID { set { _id = value; } }

        [DataMember]
        public string FlightID { set { _flightId = value; } }

        [DataMember]
        public string LiveryID { set { _liveryId = value; } }

        [DataMember]
        public string UserID { set { _userId = value; } }
    }
}
