using System.Collections.Generic;
using System.IO;
using FontStashSharp;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Fonts are numbers: CreateFont hands out the number of a family and size, and Get turns it
    /// back into a font drawn from the DejaVu faces. Font 0 is the standard font.
    /// </summary>
    public static class FontHelper
    {
        const string FontFolder = "/usr/share/fonts/truetype/dejavu/";
        static readonly List<KeyValuePair<string, int>> fonts = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("Sans", 20) };
        static readonly Dictionary<string, FontSystem> systems = new Dictionary<string, FontSystem>();

        public static int CreateFont(string family, int size)
        {
            var font = new KeyValuePair<string, int>(family, size);
            int index = fonts.IndexOf(font);
            if (index >= 0)
                return index;
            fonts.Add(font);
            return fonts.Count - 1;
        }

        public static int SizeOf(int font)
        {
            return fonts[font].Value;
        }

        /// <summary>
        /// The font at the given size, or at its own size when size is not positive.
        /// </summary>
        public static SpriteFontBase Get(int font, float size)
        {
            string file = fonts[font].Key.Contains("Bold") ? "DejaVuSans-Bold.ttf" : "DejaVuSans.ttf";
            if (!systems.TryGetValue(file, out FontSystem system))
            {
                system = new FontSystem();
                system.AddFont(File.ReadAllBytes(FontFolder + file));
                systems[file] = system;
            }
            return system.GetFont(size > 0 ? size : fonts[font].Value);
        }
    }
}
