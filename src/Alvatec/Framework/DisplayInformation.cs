/*
 * Static display values for the program to set; DisplaySize returns a constant 1.
 */
namespace Alvatec.Framework
{
	public class DisplayInformation
	{
		private static int xdpi;
		private static int ydpi;
		public static int Xdpi { set { xdpi = value; } }
		public static int Ydpi { set { ydpi = value; } }
		public static double ScreenInches;

		public static void InitDisplayInformation(float xRatio, float yRatio)
		{
		}

		/// <summary>
		/// Returns 1 whatever the dpi or screen inches set.
		/// </summary>
		public static double DisplaySize
		{
			get
			{
				return 1;
			}
		}
	}
}
