using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Node of a tree of labelled entries; Parent links back upward and Tag carries data for the
    /// caller.
    /// </summary>
    public class JogControlItem
    {
        string text;

		public string Text { set { text = value; } get { return text; } }
        List<JogControlItem> children;

		public List<JogControlItem> Children { set { children = value; } get { return children; } }
        object tag;

		public object Tag { set { tag = value; } get { return tag; } }
        JogControlItem parent;

		public JogControlItem Parent { set { parent = value; } get { return parent; } }
        string shortText;

		public string ShortText { set { shortText = value; } get { return shortText; } }

        public float Value { get; set; }

        /// <summary>
        /// A check box item is drawn in BackColorChecked while it is the jog's selected item and
        /// in BackColorUnchecked otherwise; other items in BackColor. Colours are 0xRRGGBBAA.
        /// </summary>
        public bool IsCheckBox { get; set; }
        public uint BackColor { get; set; }
        public uint BackColorChecked { get; set; }
        public uint BackColorUnchecked { get; set; }

        /// <summary>
        /// Draws the item's background and its text, aligned as the jog's flyout, in black on a
        /// light background and in white on a dark one; a selected item without a colour of its
        /// own is lit in the accent colour, a pressed one darkened.
        /// </summary>
        public void Draw(RenderingContext context, ref Rectangle rectangle, JogControl jog, bool selected, bool pressed)
        {
            Color background = JogControl.GetColorFromRGBA(IsCheckBox ? (selected ? BackColorChecked : BackColorUnchecked) : BackColor);
            if (background.A == 0 && selected)
                background = UIResources.AccentColor;
            if (pressed)
                background = Color.Lerp(background, Color.Black, 0.35f);
            context.DrawRectangle(rectangle, background);
            bool light = background.A > 128 && background.R * 0.3f + background.G * 0.59f + background.B * 0.11f > 150;
            context.DrawString(jog.Font, jog.FontSize * jog.FontScale, text, rectangle, (HorizontalAlignment)jog.FlyoutAlignment, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, light ? Color.Black : Color.White);
        }
    }
}
