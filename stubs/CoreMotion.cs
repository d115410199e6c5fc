// Stand-in for the iOS host's accelerometer: CoreMotion's CMAccelerometer and UIKit's
// UIAccelerometer (Xamarin.iOS), only the members the program calls. This host has no
// accelerometer: no reading ever arrives and the device reports none, unless a test feeds one
// (UIAccelerometer.Feed).
using System;

namespace CoreMotion
{
    public struct CMAcceleration
    {
        public double X;
        public double Y;
        public double Z;
    }

    public class CMAccelerometerData : IDisposable
    {
        public CMAcceleration Acceleration { get; set; }

        public void Dispose()
        {
        }
    }

    public static class CMAccelerometer
    {
        /// <summary>The latest reading, or null while there is none.</summary>
        public static CMAccelerometerData Data { get; set; }
    }

    public class Accelerometer
    {
        public static readonly Accelerometer Current = new Accelerometer();

        public bool IsSupported { get; set; }
    }
}

namespace UIKit
{
    public class UIAccelerometerEventArgs : EventArgs
    {
    }

    public class UIAccelerometer
    {
        public static readonly UIAccelerometer SharedAccelerometer = new UIAccelerometer();

        /// <summary>Seconds between readings.</summary>
        public double UpdateInterval { get; set; }

        public event EventHandler<UIAccelerometerEventArgs> Acceleration;

        /// <summary>Test hook: one reading of gravity, in g, as the device's sensor gives it.</summary>
        public void Feed(double x, double y, double z)
        {
            CoreMotion.CMAccelerometer.Data = new CoreMotion.CMAccelerometerData { Acceleration = new CoreMotion.CMAcceleration { X = x, Y = y, Z = z } };
            Acceleration?.Invoke(this, new UIAccelerometerEventArgs());
        }
    }
}
