using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A panel: its background under its children, each child placed inside its margin and, when
    /// it has a width or height of its own, by its alignment. Close hides it and lets go of the
    /// screen when it is the modal dialog.
    /// </summary>
    public class Canvas : Grid
    {
        public Color BackgroundColor { get; set; }

        public void Close()
        {
            IsVisible = false;
            if (UIManager.Instance != null && UIManager.Instance.ModalDialog == this)
                UIManager.Instance.ModalDialog = null;
        }

        public override void Render(RenderingContext context)
        {
            if (BackgroundColor.A > 0)
                context.DrawRectangle(Bounds, BackgroundColor);
            base.Render(context);
        }
    }
}
