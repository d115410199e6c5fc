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
    /// and a release still inside it is a tap. A move that control leaves unhandled goes up to its
    /// parents, and the first that handles it (a list that scrolls) takes the finger over. A modal
    /// dialog takes every touch while it is shown; a press outside it closes it.
    /// </summary>
    public class UIManager
    {
        UIControl modalDialog;
        readonly Dictionary<int, UIControl> pressedControls = new Dictionary<int, UIControl>();
        readonly Dictionary<int, Vector2> pressPositions = new Dictionary<int, Vector2>();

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
        /// The deepest visible control whose touch area holds the point; later children lie on top,
        /// and a container that clips its children passes on only points inside it.
        /// </summary>
        public static UIControl HitTest(UIControl control, Vector2 point)
        {
            if (control == null || !control.IsVisible)
                return null;
            var container = control as ContainerControl;
            if (container != null && (!container.ClipChildren || control.TouchBounds.Contains(point)))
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

        /// <summary>
        /// Where the finger went down, for a control that takes it over while it moves.
        /// </summary>
        public Vector2 GetPressPosition(int fingerId)
        {
            Vector2 position;
            pressPositions.TryGetValue(fingerId, out position);
            return position;
        }

        void OnFingerPressed(object sender, TouchActionEventArgs e)
        {
            pressPositions[e.ID] = e.Position;
            bool closesDialog = ModalDialog != null && !ModalDialog.TouchBounds.Contains(e.Position);
            if (closesDialog)
                ModalDialog = null;
            FingerPressed(this, e);
            if (closesDialog)
                return;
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
            if (!pressedControls.TryGetValue(e.ID, out control))
                return;
            control.OnFingerMoved(e);
            for (UIControl parent = control.Parent; !e.Handled && parent != null; parent = parent.Parent)
            {
                parent.OnFingerMoved(e);
                if (e.Handled)
                {
                    pressedControls[e.ID] = parent;
                    control.OnFingerReleased(e);
                }
            }
            if (!e.Handled)
                OnGestureMoved(e);
        }

        readonly Dictionary<int, Vector2> gestureFingers = new Dictionary<int, Vector2>();
        Vector2 lastTapPosition;
        int lastTapTime;

        /// <summary>
        /// Fingers whose moves no control takes are a gesture on the page: its root raises Pinched
        /// with each move, and with the distance between the fingers while two are down.
        /// </summary>
        void OnGestureMoved(TouchActionEventArgs e)
        {
            if (Root == null)
                return;
            Vector2 last;
            if (!gestureFingers.TryGetValue(e.ID, out last))
                last = GetPressPosition(e.ID);
            gestureFingers[e.ID] = e.Position;
            float distance = 0;
            if (gestureFingers.Count == 2)
            {
                var fingers = new List<Vector2>(gestureFingers.Values);
                distance = Vector2.Distance(fingers[0], fingers[1]);
            }
            Root.OnPinch(new PinchActionEventArgs(e.Position - last, distance));
        }

        /// <summary>
        /// When the last finger of a gesture lifts the root raises PinchedCompleted. A finger that
        /// lifts where it went down is a tap; a second tap there within a third of a second makes
        /// the root raise FingerDoubleTap.
        /// </summary>
        void OnGestureReleased(TouchActionEventArgs e)
        {
            if (Root == null)
                return;
            if (gestureFingers.Remove(e.ID) && gestureFingers.Count == 0)
                Root.OnPinchedCompleted();
            if (Vector2.Distance(GetPressPosition(e.ID), e.Position) > 10)
                return;
            if (Environment.TickCount - lastTapTime < 330 && Vector2.Distance(lastTapPosition, e.Position) < 30)
            {
                Root.OnFingerDoubleTap();
                lastTapTime = 0;
                return;
            }
            lastTapTime = Environment.TickCount;
            lastTapPosition = e.Position;
        }

        void OnFingerReleased(object sender, TouchActionEventArgs e)
        {
            FingerReleased(this, e);
            OnGestureReleased(e);
            pressPositions.Remove(e.ID);
            UIControl control;
            if (!pressedControls.TryGetValue(e.ID, out control))
                return;
            pressedControls.Remove(e.ID);
            control.OnFingerReleased(e);
            if (control.IsVisible && control.TouchBounds.Contains(e.Position))
                control.OnTap(e);
        }

        /// <summary>
        /// A modal dialog that lies on the page is updated with the page; one of its own here.
        /// Render draws the modal dialog over the page either way.
        /// </summary>
        public void Update(float dt)
        {
            if (ModalDialog != null && ModalDialog.Parent == null)
                ModalDialog.Update(dt);
        }

        public void Render(RenderingContext context)
        {
            if (ModalDialog != null)
                ModalDialog.Render(context);
        }
    }
}
