/*
 * Holds the state for drawing touches: a list of Finger records, each with an id, a down flag and
 * a timer, plus an enabled flag and a colour. TotalDuration, 0.7, is static, so every instance
 * shares it. Update takes the frame time and Render a RenderingContext, the same pair the pages
 * use.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
    class VisualTouch
    {
        static float TotalDuration = 0.7f;
        bool enabled;
        List<Finger> Fingers;

        Color color;

        private void startTouchCapture()
        {
        }

        private void stopTouchCapture()
        {
        }

        #region Constructor
        public VisualTouch()
        {
        }
        #endregion

        #region Handle TouchReceive
        void UIManager_FingerMoved(object sender, TouchActionEventArgs e)
        {
        }

        void UIManager_FingerReleased(object sender, TouchActionEventArgs e)
        {
        }

        void UIManager_FingerPressed(object sender, TouchActionEventArgs e)
        {
        }
        #endregion

        #region Update & Render
        public void Update(float dt)
        {
        }

        public void Render(RenderingContext context)
        {
        }
        #endregion

        /// <summary>
        /// Id, IsDown and timer are public fields, so the owning VisualTouch can change them
        /// directly.
        /// </summary>
        class Finger
        {
            public Finger(int id, Vector2 position,bool isDown)
            {
            }

            public int Id;
            public bool IsDown;
            public float timer;
        }

    }
}
