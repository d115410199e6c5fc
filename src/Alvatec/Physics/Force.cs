/*
 * Declares an empty Force class with no members.
 */
using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	public class Force
	{
	}
}
