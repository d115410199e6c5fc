/*
 * A lift table of angle of attack against lift coefficient, stored in the base X and Y arrays,
 * together with the flap deflection it belongs to. Blend builds the table for one wing section
 * between a root and a tip table and fills in StallAngle. StallAngle is not serialized and Blend
 * is the only place that sets it.
 */
using System;
using System.Linq;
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
                // Equal values return early, so FlapDeflectionChanged fires only on a real change.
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
            // Angles must be sorted ascending and must hold the angle exactly; otherwise
            // BinarySearch returns a negative index and the write fails.
            Values[Array.BinarySearch(Angles, (float)angle)] = liftCoef;
        }

        /// <summary>
        /// The angle of attack of the table's greatest lift, where the wing stalls.
        /// </summary>
        public float StallAngle { get; private set; }

        /// <summary>
        /// The table part way from this one (ratio 0) toward the tip's (ratio 1), at this table's
        /// angles, ready to read.
        /// </summary>
        internal PartLiftParameters Blend(PartLiftParameters tip, double ratio)
        {
            // The tip is read through its interpolator at this table's angles, so the two tables
            // need not share angles; the interpolator is built here if the tip has none yet.
            if (tip.Interpolator == null) tip.CreateInterpolator();
            var values = new float[Angles.Length];
            for (int i = 0; i < values.Length; i++)
                values[i] = (float)(Values[i] + (tip.Interpolator.GetY(Angles[i]) - Values[i]) * ratio);
            // The blend shares this table's Angles array instead of copying it.
            var blend = new PartLiftParameters { Angles = Angles, Values = values, FlapDeflection = (float)(FlapDeflection + (tip.FlapDeflection - FlapDeflection) * ratio) };
            blend.CreateInterpolator();
            // IndexOf finds the first maximum, so on a flat top the lowest of those angles becomes
            // the stall angle.
            blend.StallAngle = Angles[Array.IndexOf(values, values.Max())];
            return blend;
        }
    }
}
