/*
 * Declares a quad's render settings as fields: an effect, one or two textures with a mix factor
 * for the second, alpha and double-sided flags, and a per-instance index array. The properties for
 * them have only setters, which store nothing. Its constructors and render methods take geometry
 * and matrices but read and change no state, so every field keeps its default.
 */
namespace Alvatec.InfiniteRunway
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class Quad
    {
        public short[] Indexes;
        private Effect quadEffect;
        private Texture2D texture;
        private Texture2D texture2;
        private float texture2Mult;
        private bool enableAlpha;
        private bool doubleSided;
        private bool isUsingDualTexture;

        public Texture2D Texture { set{} }
        public Texture2D Texture2 { set{} }
        public float Texture2Mult { set{} }
        public bool EnableAlpha { set{} }
        public Vector3 Scale { set{} }
        public Matrix WorldMatrix { set{} }
        public bool DoubleSided { set{} }
        public Effect Effect { set{} }
        public bool IsUsingDualTexture { set{} }

        public Quad()
        {
        }

        public Quad(bool dualTexture)
        {
        }

        public Quad(Vector3 origin, Vector3 normal, Vector3 up, float width, float height)
        {
        }

        internal void Destroy()
        {
        }

        public void UpdateVertices()
        {
        }

        private void FillVertices()
        {
        }

        public void SetEnvironmentParameters()
        {
        }

        public void Render()
        {
        }

        public void Render(ref Matrix world, ref Matrix projection)
        {
        }

        public void Render(Matrix world)
        {
        }

        private void RenderInternal()
        {
        }
    }
}
