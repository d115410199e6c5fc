using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Grid hosting the camera selection controls.
	/// </summary>
	public class CameraSwitcher : Grid
	{
		public CameraSwitcher()
		{
		}
	}
}
