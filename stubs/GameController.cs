// Stand-in for the iOS host's GameController framework (Xamarin.iOS): only the members the program
// calls. No MFi game controller is connected here unless a test connects one (GCController.Connect);
// desktop joysticks and game pads are read through MonoGame's Joystick instead.
using System;

namespace GameController
{
    public class GCController
    {
        static readonly System.Collections.Generic.List<GCController> connected = new System.Collections.Generic.List<GCController>();

        /// <summary>The connected game controllers: none on this host, unless a test connects one.</summary>
        public static GCController[] Controllers
        {
            get { return connected.ToArray(); }
        }

        /// <summary>Test hook: a controller is plugged in, or (false) pulled out.</summary>
        public static void Connect(GCController controller, bool connect = true)
        {
            if (connect) connected.Add(controller); else connected.Remove(controller);
        }

        public GCGamepad Gamepad { get; set; }
    }

    /// <summary>A game pad's buttons and sticks, each there from the start.</summary>
    public class GCGamepad
    {
        public GCControllerButtonInput ButtonA { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput ButtonB { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput ButtonX { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput ButtonY { get; set; } = new GCControllerButtonInput();
        public GCControllerDirectionPad LeftThumbstick { get; set; } = new GCControllerDirectionPad();
        public GCControllerDirectionPad RightThumbstick { get; set; } = new GCControllerDirectionPad();
    }

    public class GCControllerDirectionPad
    {
        public GCControllerButtonInput Up { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput Down { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput Left { get; set; } = new GCControllerButtonInput();
        public GCControllerButtonInput Right { get; set; } = new GCControllerButtonInput();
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
