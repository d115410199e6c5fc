/*
 * An empty class with no members, holding no state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
namespace Alvatec.InfiniteRunway
{
	public class TouchPanelManagerBase
	{
	}
}
