using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// One named series of float values, created and drawn by GraphicsManager.
    /// </summary>
    public class GraphicItem
    {
        protected RenderingContext context;
        private string name;
        private Color color;

        float Min;
        float Max;

        public string Name
        {
            set
            {

            }
        }

        public Color Color
        {
            set
            {

            }
        }

        public GraphicItem()
        {
            
        }

        object propertyDescriptorOwner;

        public object PropertyDescriptorOwner
        {
            set
            {
                
            }
        }

        public Microsoft.Xna.Framework.Rectangle Bounds
        {
            set
            {
                
            }
        }

        List<float> data;

        public List<float> Data
        {
            set
            {
                
            }
        }

        /// <summary>
        /// Font size scales with screen width, so a 1500-pixel-wide screen gives 10.
        /// </summary>
        int font = (int)Alvatec.Framework.Screen.Width/150;

        void CalculateMinMax()
        {

        }

        public void AddValue(float value)
        {

        }

        public void Render()
        {
            
        }

        public GraphicItem(string name, Microsoft.Xna.Framework.Rectangle bounds, Color col)
        {
            
        }
    }
}
