/*
 * Holds a curve as paired X and Y arrays, serialized by both DataContract and protobuf, with
 * PartLiftParameters included as subtype field 100. The interpolator is not serialized.
 * CreateInterpolator must therefore run after loading, and again whenever X or Y is replaced,
 * before Interpolator is read.
 */
using System.Runtime.Serialization;
using Alvatec.Framework;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Core
{
    [ProtoContract, ProtoInclude(100, typeof(PartLiftParameters))]
    [DataContract]
    public class TableParameters
    {
        private float[] _X;
        [DataMember]        
        [ProtoMember(1)]
        public float[] X { get { return _X; } set { _X = value; } }
        private float[] _Y;
        [DataMember]
        [ProtoMember(2)]
        public float[] Y { get { return _Y; } set { _Y = value; } }

        private TableInterpolator _Interpolator;
        public TableInterpolator Interpolator { get { return _Interpolator; } set { _Interpolator = value; } }

        public void CreateInterpolator()
        {
            Interpolator = new TableInterpolator(_X, _Y);
        }

        /// <summary>
        /// These extreme sentinels stand until CalculateMinMax runs.
        /// </summary>
        protected double maxX = double.MinValue, maxY = double.MinValue, minX = double.MaxValue, minY = double.MaxValue;
        /// <summary>
        /// X and Y must be non-empty and Y at least as long as X; X {-10, 0, 15} and Y {-0.8, 0.1,
        /// 1.4} give minX -10, maxX 15, minY -0.8 and maxY 1.4, since each array is scanned on its
        /// own.
        /// </summary>
        public void CalculateMinMax()
        {
            maxX = _X[0];
            maxY = _Y[0];
            minX = _X[0];
            minY = _Y[0];

            int length = _X.Length;

            for (int i = 1; i < length; i++)
            {
                if (_X[i] < minX) minX = _X[i];
                if (_X[i] > maxX) maxX = _X[i];

                if (_Y[i] < minY) minY = _Y[i];
                if (_Y[i] > maxY) maxY = _Y[i];
            }
        }
    }
}
