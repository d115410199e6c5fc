using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Control that renders the fuel reading.
    /// </summary>
    public class FuelIndicator : UIControl
    {
        public FuelIndicator()
            : base()
        {
        }

        public override void Render(RenderingContext context)
        {        
        }
    }
}
