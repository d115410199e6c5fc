// Part of the iOS host stand-in: shows a dialog with SDL's own message box (SDL2, which MonoGame loads).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace UIKit
{
    internal static class SdlMessageBox
    {
        [StructLayout(LayoutKind.Sequential)]
        struct ButtonData
        {
            public uint Flags;
            public int ButtonId;
            public IntPtr Text;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct MessageBoxData
        {
            public uint Flags;
            public IntPtr Window;
            public IntPtr Title;
            public IntPtr Message;
            public int NumButtons;
            public IntPtr Buttons;
            public IntPtr ColorScheme;
        }

        [DllImport("libSDL2-2.0.so.0", EntryPoint = "SDL_ShowMessageBox")]
        static extern int ShowMessageBox(ref MessageBoxData data, out int buttonId);

        static IntPtr Utf8(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, p, bytes.Length);
            return p;
        }

        /// <summary>Returns the index of the button pressed, or -1 when the box could not be shown or was closed.</summary>
        public static int Show(string title, string message, string[] buttons)
        {
            int size = Marshal.SizeOf<ButtonData>();
            IntPtr buttonArray = Marshal.AllocHGlobal(size * buttons.Length);
            var texts = new IntPtr[buttons.Length];
            var data = new MessageBoxData { Title = Utf8(title), Message = Utf8(message), NumButtons = buttons.Length, Buttons = buttonArray };
            try
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    texts[i] = Utf8(buttons[i]);
                    // Return accepts the last button, Escape the first (cancel).
                    uint flags = (i == buttons.Length - 1 ? 1u : 0u) | (i == 0 ? 2u : 0u);
                    Marshal.StructureToPtr(new ButtonData { Flags = flags, ButtonId = i, Text = texts[i] }, buttonArray + i * size, false);
                }
                return ShowMessageBox(ref data, out int id) == 0 ? id : -1;
            }
            finally
            {
                foreach (IntPtr p in texts)
                    Marshal.FreeHGlobal(p);
                Marshal.FreeHGlobal(data.Title);
                Marshal.FreeHGlobal(data.Message);
                Marshal.FreeHGlobal(buttonArray);
            }
        }
    }
}
