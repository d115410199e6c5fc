/*
 * A one-cell grid holding a single camera jog control that fills it.
 */
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	public class CameraSwitcher : Grid
	{
		public CameraSwitcher()
		{
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
			RowDefinitions.Add(new RowDefinition(0f, 1f));
			AddChild(0, 0, new CameraJogControl());
		}
	}
}
