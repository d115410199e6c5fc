/*
 * Declares DataGridControlColumnDefinition, a column definition built on DataGridColumnDefinition
 * with a parameterless constructor and a settable ControlType.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    public class DataGridControlColumnDefinition : DataGridColumnDefinition
    {
        private Type type;

        public Type ControlType
        {
            set
            {
            }
        }

        public DataGridControlColumnDefinition()
        {
        }
    }
}
