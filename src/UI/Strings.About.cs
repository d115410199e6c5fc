/*
 * Adds the about page's texts to Strings: the credits, the list of what the program sends, and the
 * download progress and failure messages.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string About = "About";
        /// <summary>
        /// The credits are one string joined at compile time, because the pieces are all literals.
        /// Each line ends in \n, so a label that honours line breaks shows one library per line.
        /// </summary>
        public static string CreditsText =
            "Built with:\n" +
            "MonoGame (MonoGame.Framework.DesktopGL): the XNA game API, the window and the graphics.\n" +
            "SDL2: the window, the input and the message boxes under MonoGame.\n" +
            "FontStashSharp: the text.\n" +
            "DejaVu Sans: the font.\n" +
            "Jitter2: the rigid-body physics.\n" +
            "Newtonsoft.Json (Json.NET): the JSON data and settings.\n" +
            "protobuf-net: the protocol buffers.\n" +
            ".NET and its SDK: the runtime and the build.\n" +
            "xUnit: the tests.";
        public static string TransparencyText =
            "What the program sends, and to whom:\n\n" +
            "Usage events, such as the menu opened or the button tapped, go to the analytics service.\n" +
            "When you sign in, your account, purchases and subscription are checked with the game's servers.\n" +
            "In multiplayer, your aircraft's position, call sign and messages go to the other pilots and the controllers of the session.\n" +
            "Downloads, such as the missions, come from the game's package server.";
        /// <summary>
        /// Both texts take one argument through String.Format: DownloadingFile with "engine" gives
        /// "Downloading engine...". Formatting either one with no argument throws FormatException.
        /// </summary>
        public static string DownloadingFile = "Downloading {0}...";
        public static string DownloadFailed = "The download failed: {0}";
    }
}
