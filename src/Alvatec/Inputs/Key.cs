namespace Alvatec.Input
{
    /// <summary>
    /// A keyboard key; the values are the codes of XNA's Keys, so one converts to the other.
    /// </summary>
    public enum Key
    {
        None = 0,
        Escape = 27,
        LeftShift = 160,
        RightShift = 161,
        LeftControl = 162,
        RightControl = 163,
        LeftAlt = 164,
        RightAlt = 165,
    }

    public static class KeyExtensions
    {
        extension(Key key)
        {
            /// <summary>
            /// Shift, Control and Alt: held with another key they make a chord.
            /// </summary>
            public bool IsModifierKey
            {
                get { return key >= Key.LeftShift && key <= Key.RightAlt; }
            }

            /// <summary>
            /// The key's name as XNA's Keys gives it, for example "F7" or "LeftControl".
            /// </summary>
            public string Text
            {
                get { return ((Microsoft.Xna.Framework.Input.Keys)key).ToString(); }
            }
        }
    }
}
