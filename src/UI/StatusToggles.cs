namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The console of processing messages, which the status bar shows and hides; a mission
    /// writes its instructions there, shown over the flight while it is visible.
    /// </summary>
    public class DynamicConsole
    {
        static readonly DynamicConsole console = new DynamicConsole();

        public static bool IsVisible { get; set; }

        public static DynamicConsole Get()
        {
            return console;
        }

        /// <summary>
        /// The text, marked up in HTML; it shows without its tags.
        /// </summary>
        public string Content { get; set; }

        public void Show()
        {
            IsVisible = true;
        }

        public void Toggle()
        {
            IsVisible = !IsVisible;
        }

        public void Render(Alvatec.Framework.RenderingContext context)
        {
            if (!IsVisible || string.IsNullOrEmpty(Content))
                return;
            var bounds = new Microsoft.Xna.Framework.Rectangle(250, 80, Alvatec.Framework.UiDevice.Instance.ScreenWidth - 500, 70);
            context.DrawRectangle(bounds, new Microsoft.Xna.Framework.Color(0, 0, 0, 170));
            string text = System.Text.RegularExpressions.Regex.Replace(Content, "<[^>]*>", " ");
            context.DrawString(0, 16, text, bounds, Alvatec.Framework.HorizontalAlignment.Center, Alvatec.Framework.VerticalAlignment.Center, Alvatec.Framework.Trimming.CharacterEllipsis, true, Microsoft.Xna.Framework.Color.White);
        }
    }

    /// <summary>
    /// The picture-in-picture view, which the status bar shows and hides.
    /// </summary>
    public static class PipManager
    {
        public static bool IsPipVisible { get; set; }
    }
}
