using System;

namespace Alvatec.Framework
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    [Flags]
    public enum ScalingType
    {
        Fill = 1,
        KeepAspectRatio = 2,
        ScalingX = 4,
    }

    /// <summary>
    /// How an image fills its bounds.
    /// </summary>
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
    }

    public enum Trimming
    {
        None,
        CharacterEllipsis,
    }

    /// <summary>
    /// Space kept free around a control inside the cell that holds it.
    /// </summary>
    public struct Margin
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Margin(int horizontal, int vertical)
            : this(horizontal, vertical, horizontal, vertical)
        {
        }

        public Margin(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Alvatec.Framework.Threading
{
    public enum TextWrapping
    {
        NoWrap,
        Wrap,
        WrapWithOverflow,
    }

    /// <summary>
    /// Control whose shown value can be bound to a property of another object.
    /// </summary>
    public class BindableUIControl : Alvatec.InfiniteRunway.UIControl
    {
        public virtual void SetBinding(object parent, string propertyName)
        {
        }
    }
}
