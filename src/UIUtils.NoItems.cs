using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    public static partial class UIUtils
    {
        /// <summary>
        /// A grid that fills its place with one centred line saying that a list has nothing in it.
        /// </summary>
        internal static Grid SetupNoItemsGrid(string text)
        {
            var grid = new Grid();
            grid.AddChild(new TextBlock { Text = text, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center, Foreground = UIResources.InactiveForegroundColor });
            return grid;
        }
    }
}
