/*
 * Defines an empty page that derives from PageBase, with a constructor that does nothing.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;
using InfiniteFlight;
using Microsoft.Xna.Framework.Input;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Utils;
using System.Security.Cryptography;

namespace Alvatec.InfiniteRunway
{
	public class TestPage : PageBase
	{
		public TestPage()
		{ }
	}
}
