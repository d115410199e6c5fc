using Alvatec.Framework;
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
    }
}
