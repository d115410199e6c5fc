// Stand-in for the iOS host's GameController framework (Xamarin.iOS): only the members the program
// calls. No MFi game controller is ever connected here; desktop joysticks and game pads are read
// through MonoGame's Joystick instead.
using System;

namespace GameController
{
    public class GCController
    {
        /// <summary>The connected game controllers: none on this host.</summary>
        public static GCController[] Controllers
        {
            get { return new GCController[0]; }
        }

        public GCGamepad Gamepad { get; set; }
    }

    public class GCGamepad
    {
        public GCControllerButtonInput ButtonA { get; set; }
        public GCControllerButtonInput ButtonB { get; set; }
        public GCControllerButtonInput ButtonX { get; set; }
        public GCControllerButtonInput ButtonY { get; set; }
        public GCControllerDirectionPad LeftThumbstick { get; set; }
        public GCControllerDirectionPad RightThumbstick { get; set; }
    }

    public class GCControllerDirectionPad
    {
        public GCControllerButtonInput Up { get; set; }
        public GCControllerButtonInput Down { get; set; }
        public GCControllerButtonInput Left { get; set; }
        public GCControllerButtonInput Right { get; set; }
    }

    /// <summary>One button or one direction of a stick, pressed from 0 to 1.</summary>
    public class GCControllerButtonInput
    {
        Action<GCControllerButtonInput, float, bool> valueChangedHandler;

        public float Value { get; set; }

        public void SetValueChangedHandler(Action<GCControllerButtonInput, float, bool> handler)
        {
            valueChangedHandler = handler;
        }
    }
}
