/*
 * A list box used as a pop-up menu whose items may be ATC facilities or airports, each drawn with
 * an icon in a 46 pixel strip left of its text. Selecting an item raises MenuItemClicked, and the
 * menu hides itself as soon as the modal dialog becomes anything other than a list box. Open
 * places it at a point; Render then sets the height to 46 pixels per item and loads the two icon
 * textures on first use.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.UI
{
    public class ContextMenu : ListBox
    {
        public event EventHandler MenuItemClicked;
        Texture2D toweredAirportTexture;
        Texture2D nonToweredAirportTexture;
        int iconFont;

        public ContextMenu() : base()
        {
            // The icon glyphs use font 1 when there is no game instance or no window handle, and
            // font 2 otherwise.
            if (InfiniteRunwayGame.Instance == null || InfiniteRunwayGame.Instance.GraphicsDevice.PresentationParameters.DeviceWindowHandle == IntPtr.Zero)
            {
                iconFont = 1;
            }
            else
            {
                iconFont = 2;
            }

            SelectedIndexChanged += ContextMenu_SelectedIndexChanged;
            // Detached again in Dispose.
            UIManager.Instance.ModalDialogChanged += UIManager_ModalDialogChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            UIManager.Instance.ModalDialogChanged -= UIManager_ModalDialogChanged;
        }

        private void UIManager_ModalDialogChanged(object sender, EventArgs e)
        {
            if (!(UIManager.Instance.ModalDialog is ListBox))
            {
                Close();
            }

            // Any change of modal dialog clears the highlight, even when the menu stays open.
            HighlightedIndex = -1;
        }

        private void Close()
        {
            IsVisible = false;
        }

        protected override void RenderItem(RenderingContext context, int yIndex, object item, Microsoft.Xna.Framework.Rectangle bounds, Microsoft.Xna.Framework.Color foregroundColor)
        {
            // The text is moved 46 pixels right, leaving that strip for the icon.
            base.RenderItem(context, yIndex, item, new Microsoft.Xna.Framework.Rectangle(bounds.X + 46, bounds.Y, bounds.Width - 46, bounds.Height), foregroundColor);

            ActiveATCFacility facility = item as ActiveATCFacility;

            if (facility != null)
            {
                // The glyph is centred at 23 pixels, the middle of the 46 pixel strip, and
                // vertically in the row; a tower facility's glyph is light pink, the others white.
                context.DrawString("Facility", iconFont, facility.Type == FacilityType.Tower ? Microsoft.Xna.Framework.Color.LightPink : Microsoft.Xna.Framework.Color.White, new Microsoft.Xna.Framework.Vector2(bounds.Left + 23 - (context.MeasureString("Facility", iconFont).X / 2), bounds.Top + ((bounds.Height - context.MeasureString("Facility", iconFont).Y) / 2)));
            }

            Place airport = item as Place;

            if (airport != null)
            {
                // An airport's glyph is ToweredEntityColor when ATCManager.HasTower reports a
                // tower, EntityColor otherwise.
                context.DrawString("Facility", iconFont, ATCManager.HasTower(airport) ? UIResources.ToweredEntityColor : UIResources.EntityColor, new Microsoft.Xna.Framework.Vector2(bounds.Left + 23 - (context.MeasureString("Facility", iconFont).X / 2), bounds.Top + ((bounds.Height - context.MeasureString("Facility", iconFont).Y) / 2)));
            }
        }

        public void Open(Microsoft.Xna.Framework.Vector2 position, int width)
        {
            // The height here is Items.Count * ItemHeight, but the next Render sets it to 46
            // pixels per item.
            Bounds = new Microsoft.Xna.Framework.Rectangle((int)position.X, (int)position.Y, width, Items.Count * ItemHeight);
            IsVisible = true;
        }

        public void Open(Microsoft.Xna.Framework.Vector2 position)
        {
            // As above, with a width of 250.
            Bounds = new Microsoft.Xna.Framework.Rectangle((int)position.X, (int)position.Y, 250, Items.Count * ItemHeight);
            IsVisible = true;
        }

        private void ContextMenu_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MenuItemClicked != null)
            {
                MenuItemClicked(this, EventArgs.Empty);
            }
        }

        public override void Render(RenderingContext context)
        {
            int height = 0;

            foreach (var item in Items)
            {
                height += 46;
            }

            // Five items give a height of 5 * 46 = 230.
            Height = height;
            base.Render(context);

            if (toweredAirportTexture == null)
            {
                // Loaded on the first Render only.
                toweredAirportTexture = PageBase.ContentCache.Load<Texture2D>(@"Textures/UI/Symbols/ControlTower");
                nonToweredAirportTexture = PageBase.ContentCache.Load<Texture2D>(@"Textures/UI/Symbols/Airport");
            }

            // Each facility's icon texture is drawn in its own row.
            for (int i = 0; i < Items.Count; i++)
            {
                ActiveATCFacility facility = Items[i] as ActiveATCFacility;

                if (facility != null)
                {
                    Microsoft.Xna.Framework.Rectangle bounds = GetItemBounds(i);
                    // A 22 pixel texture placed 12 pixels from the row's left and top, leaving 12
                    // pixels on each side within the 46 pixel strip.
                    context.Draw((facility.Type == FacilityType.Tower) ? toweredAirportTexture : nonToweredAirportTexture, new Microsoft.Xna.Framework.Rectangle(bounds.X + 12, bounds.Y + 12, 22, 22), (facility.Type == FacilityType.Tower) ? UIResources.ToweredEntityColor : UIResources.EntityColor);
                }
            }

        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
        }
    }
}
