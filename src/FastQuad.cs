/*
 * A quad type with one static index array shared by every instance; its constructors and methods
 * accept geometry but read and change no state.
 */
namespace Alvatec.InfiniteRunway
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class FastQuad
    {
        public static short[] Indices;

        public FastQuad()
        {
        }

        public FastQuad(Vector3 origin, Vector3 normal, Vector3 up, float width, float height)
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

        public void Render()
        {
        }
    }
}
