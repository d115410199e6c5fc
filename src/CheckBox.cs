using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alvatec.InfiniteRunway
{
    public class CheckBox : Button
    {
        string checkedGlyph;
        string uncheckedGlyph;

        protected override void OnButtonClicked()
        {
        }

        public string CheckedGlyph
        {
            set 
            {
            }
        }

        public string UncheckedGlyph
        {
            set
            {
            }
        }

        #region Constructor
        public CheckBox()
        {
        }

        #endregion

        #region Generic Render
        public override void Render(RenderingContext context)
        {
        }

        private void RenderControl(RenderingContext context)
        {
        }
        #endregion

        public void SetNewCheckboxStyle()
        {
        }

        public virtual void DrawCheckbox(RenderingContext context, ref Rectangle bounds)
        {
        }
    }
}
