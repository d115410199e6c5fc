using System;
using System.Runtime.Serialization;
using Alvatec.Framework;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Core
{
    [ProtoContract]
    [DataContract]
    public class PartLiftParameters : TableParameters
    {
        private float _flapDeflection;

        [ProtoMember(1)]
        [DataMember]        
        public float FlapDeflection
        {
            get { return _flapDeflection; }
            
            set
            {
                if (_flapDeflection == value)
                    return;

                _flapDeflection = value;

                EventHandler handler = FlapDeflectionChanged;

                if (handler != null)
                    handler(this, new EventArgs());
            }
        }

        public event EventHandler FlapDeflectionChanged = delegate { };

        public float[] Angles { get { return X; } set { X = value; } }
        public float[] Values { get { return Y; } set { Y = value; } }

        public PartLiftParameters() : base() { }

        internal void SetLiftCoeficient(double angle, float liftCoef)
        {
            Values[Array.BinarySearch(Angles, (float)angle)] = liftCoef;
        }
    }
}
