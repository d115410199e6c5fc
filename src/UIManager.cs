using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.Framework
{
    /// <summary>
    /// Hands the fingers that TouchPanelManager reports to the controls under them: a press goes to
    /// the topmost visible control at the point, moves and the release go to the same control,
    /// and a release still inside it is a tap. A modal dialog takes every touch while it is shown.
    /// </summary>
    public class UIManager
    {
        UIControl modalDialog;
        readonly Dictionary<int, UIControl> pressedControls = new Dictionary<int, UIControl>();

        public static UIManager Instance { get; private set; }

        public event EventHandler<TouchActionEventArgs> FingerPressed = delegate { };
        public event EventHandler<TouchActionEventArgs> FingerMoved = delegate { };
        public event EventHandler<TouchActionEventArgs> FingerReleased = delegate { };
        public event EventHandler ModalDialogChanged = delegate { };

        /// <summary>
        /// One UI manager at a time: a new one takes the fingers over from the last.
        /// </summary>
        public UIManager(GraphicsDevice graphicsDevice)
        {
            if (Instance != null)
            {
                TouchPanelManager.FingerPressed -= Instance.OnFingerPressed;
                TouchPanelManager.FingerMoved -= Instance.OnFingerMoved;
                TouchPanelManager.FingerReleased -= Instance.OnFingerReleased;
            }
            Instance = this;
            GraphicsDevice = graphicsDevice;
            TouchPanelManager.FingerPressed += OnFingerPressed;
            TouchPanelManager.FingerMoved += OnFingerMoved;
            TouchPanelManager.FingerReleased += OnFingerReleased;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>
        /// The controls of the page that is shown.
        /// </summary>
        public UIControl Root { get; set; }

        public UIControl ModalDialog
        {
            get { return modalDialog; }
            set
            {
                if (modalDialog == value)
                    return;
                modalDialog = value;
                ModalDialogChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The deepest visible control whose touch area holds the point; later children lie on top.
        /// </summary>
        public static UIControl HitTest(UIControl control, Vector2 point)
        {
            if (control == null || !control.IsVisible)
                return null;
            var container = control as ContainerControl;
            if (container != null)
            {
                for (int index = container.Children.Count - 1; index >= 0; --index)
                {
                    UIControl hit = HitTest(container.Children[index], point);
                    if (hit != null)
                        return hit;
                }
            }
            return control.TouchBounds.Contains(point) ? control : null;
        }

        void OnFingerPressed(object sender, TouchActionEventArgs e)
        {
            FingerPressed(this, e);
            UIControl control = HitTest(ModalDialog ?? Root, e.Position);
            if (control == null)
                return;
            pressedControls[e.ID] = control;
            control.OnFingerPressed(e);
        }

        void OnFingerMoved(object sender, TouchActionEventArgs e)
        {
            FingerMoved(this, e);
            UIControl control;
            if (pressedControls.TryGetValue(e.ID, out control))
                control.OnFingerMoved(e);
        }

        void OnFingerReleased(object sender, TouchActionEventArgs e)
        {
            FingerReleased(this, e);
            UIControl control;
            if (!pressedControls.TryGetValue(e.ID, out control))
                return;
            pressedControls.Remove(e.ID);
            control.OnFingerReleased(e);
            if (control.IsVisible && control.TouchBounds.Contains(e.Position))
                control.OnTap(e);
        }

        public void Update(float dt)
        {
            if (ModalDialog != null)
                ModalDialog.Update(dt);
        }

        public void Render(RenderingContext context)
        {
            if (ModalDialog != null)
                ModalDialog.Render(context);
        }
    }
}
