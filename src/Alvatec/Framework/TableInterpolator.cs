using System;
using ProtoBuf;

namespace Alvatec.Framework
{
    /// <summary>
    /// A table of points, X ascending, read by straight-line interpolation between the two points
    /// around x. Beyond either end the end value holds.
    /// </summary>
    [ProtoContract]
    public class TableInterpolator
    {
        [ProtoMember(1)]
        public float[] X { get; set; }

        [ProtoMember(2)]
        public float[] Y { get; set; }

        public TableInterpolator()
        {
        }

        public TableInterpolator(float[] x, float[] y)
        {
            X = x;
            Y = y;
        }

        public float GetY(double x)
        {
            int last = X.Length - 1;
            if (x <= X[0]) return Y[0];
            if (x >= X[last]) return Y[last];

            int i = Array.BinarySearch(X, (float)x);
            if (i >= 0) return Y[i];
            i = ~i;
            double ratio = (x - X[i - 1]) / (X[i] - X[i - 1]);
            return (float)(Y[i - 1] + (Y[i] - Y[i - 1]) * ratio);
        }
    }
}
