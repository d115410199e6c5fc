namespace Alvatec.Framework
{
    /// <summary>
    /// Screen metrics of the device the program runs on; the game sets the size when its window
    /// is made.
    /// </summary>
    public class UiDevice
    {
        public static UiDevice Instance { get; } = new UiDevice();

        public int ScreenWidth { get; set; } = 1024;
        public int ScreenHeight { get; set; } = 768;

        /// <summary>
        /// The program runs in a desktop window, where controls keep keyboard focus.
        /// </summary>
        public bool IsDesktop { get { return true; } }

        /// <summary>
        /// Pixels for a length given in points of the 1024x768 reference screen.
        /// </summary>
        public float GetPixels(float points)
        {
            return points * ScreenHeight / 768f;
        }
    }
}
