using Microsoft.Xna.Framework;
using UIKit;
using CoreMotion;
namespace Alvatec.InfiniteRunway.Inputs
{
	/// <summary>
	/// The static constructor sets Motion to the accelerometer, so it is never null through this
	/// class.
	/// </summary>
	public static class MotionHelper
	{
		static MotionBase motion;

		public static MotionBase Motion
		{
			get
			{
				return MotionHelper.motion;
			}
			private set
			{
				MotionHelper.motion = value;
			}
		}

		static MotionHelper()
		{
			MotionHelper.Motion = new MotionAccelerometer();
		}
		public static void Start()
		{
			MotionHelper.Motion.Start();
		}
		public static void Stop()
		{
			MotionHelper.Motion.Stop();
		}
	}
}
