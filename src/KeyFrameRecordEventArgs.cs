/*
 * Event data holding one flight key frame, which callers can set but only this class can read.
 */
using System;

namespace Alvatec.InfiniteRunway
{
	public class KeyFrameRecordEventArgs : EventArgs
	{
		public FlightKeyFrame KeyFrame { set; private get; }

		public KeyFrameRecordEventArgs ()
		{
		}
	}
}
