/*
 * A static registry of named graphs that acts only while Enabled is true. PushData creates a graph
 * on a name's first value and adds each value to it. Render stacks the graphs, each 256 by 64,
 * from (12, 12) down the screen. It starts a new column to the right when the next top would reach
 * the screen height.
 */
using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class GraphicsManager
    {
        protected static int CurrentX;
        protected static int CurrentY;
        protected static int margin = 14;

        static bool enabled;

        public static bool Enabled
        {
            set
            {
                enabled = value;
            }
        }

        static Dictionary<string, GraphicItem> graphs = new Dictionary<string, GraphicItem>();

        public static void Render()
        {
            if (!enabled)
            {
                return;
            }

            CurrentX = 12;
            CurrentY = 12;
            foreach (KeyValuePair<string, GraphicItem> kv in graphs)
            {
                kv.Value.Bounds = new Microsoft.Xna.Framework.Rectangle(CurrentX, CurrentY, 256, 64);
                kv.Value.Render();
                CurrentY += 64;

                // On a 768-pixel screen the tops are 12, 76, … 716. After the twelfth graph the
                // top is 780, so the next graph starts a new column at x 268.
                if (CurrentY >= UiDevice.Instance.ScreenHeight)
                {
                    CurrentY = 12;

                    CurrentX += 256;
                }
            }
        }

        public static void PushData(string name, float value, Color color)
        {
            if (!enabled)
            {
                return;
            }

            // The colour is fixed by a name's first push; later colours for the same name are
            // ignored.
            if (!graphs.ContainsKey(name))
            {
                graphs[name] = new GraphicItem(name, new Microsoft.Xna.Framework.Rectangle(0, 0, 256, 64), color);
            }

            graphs[name].AddValue(value);
        }

        public static void PushData(string name, float value)
        {
            PushData(name, value, Color.White);
        }

        public static void PushData(string name, double value)
        {
            PushData(name, (float)value, Color.White);
        }

        /// <summary>
        /// Empties the registry whether or not graphing is enabled.
        /// </summary>
        public static void Clear()
        {
            graphs.Clear();
        }
    }
}
