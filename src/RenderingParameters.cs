/*
 * Takes the billboard, double-sided, light and visibility settings and discards each one: every
 * property is write-only with an empty setter, and the fields keep their defaults.
 */
namespace Alvatec.InfiniteRunway
{
    public class RenderingParameters
    {
        private bool _billboard;
        private bool _isLight;
        private bool _doubleSided;
        private bool _visible = true;

        public bool Billboard
        {
			set { }
		}

        public bool DoubleSided
        {
			set { }
		}

        public RenderingParameters()
        {
        }

        public bool IsLight
        {
			set { }
        }

        public bool Visible
        {
			set { }
        }
    }
}
