using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Alvatec.Cloud;
using Alvatec.InfiniteRunway.Cloud;
using Microsoft.Xna.Framework.GamerServices;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Help pop-up placed over the control it explains.
    /// </summary>
    public class HelpMessageBox : Canvas
    {
        TextBlock wikipediaLinkTextBlock;
        TextBlock contentTextBlock;
        TextBlock kblinkTextBlock;

        UIControl boundUIControl;
		public UIControl boundControl { set { boundUIControl = value; } get { return boundUIControl; } }

        public HelpMessageBox()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            UIKit.Instance.FingerPressed -= UIManager_FingerPressed;
        }

        private void UIManager_FingerPressed(object sender, TouchActionEventArgs e)
        {
            // Closes on any finger press while another dialog is modal.
            if (UIKit.Instance.ModalDialog != this)
            {
                Close();
            }
        }

        private static void OpenURL(string url)
        {
        }

        public void ShowMessage(HelpItem item, UIControl control)
        {
            UIKit.Instance.ModalDialog = this;
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();

            if (boundControl != null)
            {
                // Fixed width of 500; the height follows the content text, which is never created
                // here, so this line needs contentTextBlock set.
                Bounds = new Rectangle(Bounds.X, Bounds.Y, 500, (int)contentTextBlock.Height);
            }
        }

        public override void Update(float p)
        {
            base.Update(p);

            // Follows the bound control each frame so the pop-up moves with it.
            if (boundControl != null && !Equals(LocalBounds, boundControl.Bounds))
            {
                LocalBounds = boundControl.Bounds;
            }
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }
    }
}
