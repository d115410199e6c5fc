/*
 * Base for tutorial lessons. Start turns tutorial mode on and, through a short weather action,
 * hides the information bubble, swaps in a weather keyframe from scenery package 1 and applies the
 * lesson's situation if there is one. HighlightControl finds a UI control by name and passes its
 * bounds to HighlightArea, which colours the highlight orange and, for the untimed value -1, masks
 * everything around the control. The timeout, highlight flag and bar canvases are static, so every
 * lesson shares them. Update counts down the timeout and fades the highlight after a fixed span.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Simulation.Aircraft;
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat;
using RunwayEngine.Chat.Services;
using System;

namespace Alvatec.InfiniteRunway
{
	public class LessonBase : InfiniteFlightScript
	{
		/// <summary>
		/// -1 means untimed and is never counted down. A positive value is reduced each update
		/// until it crosses zero.
		/// </summary>
		protected static float InfoBubbleTimeout;
		protected  SituationStartLocation startLocation;
        protected static bool showHighlightArea;
        protected static Canvas HighlightCanvas1;
        protected static Canvas HighlightCanvas2;
        protected static Canvas HighlightCanvas3;
        /// <summary>
        /// Measured in sixtieths of a second: each update adds dt * 60.
        /// </summary>
        private float time;

		public override SituationStartLocation Situation
		{
			get { return startLocation; }
		}

        protected void ShowMessage(string message)
        {
            ScriptAction a = null;

            InfiniteRunwayGame.GiveTakeoffClearance(false);

            // Passes a zero timeout, so the base ShowMessage picks its overload without a timeout.
            // That call starts a second message action of its own.
            a = InfiniteRunwayGame.StartAction<MessageAction>(0.1f, delegate
            {
                ShowMessage(message, 0.0f);
                RemoveAction(a);
            });
        }

		public override void Start()
		{
            // Resetting the counter gives a highlight left from an earlier run a fresh fade span.
            time = 0;
			InfiniteRunwayGame.TutorialMode = true;
			ScriptAction a=null;

			a = InfiniteRunwayGame.StartAction<WeatherAction>(0.1f, delegate
			{
				InformationBubble.Hide();

				// Requires scenery package 1 to have at least four weather keyframes.
				InfiniteRunwayCore.Instance.Weather.Swap(SceneryResources.Packages[1].Weather.Keyframes[3], 0, 1);

				InfiniteRunwayCore.Instance.Weather.Reset();
                
                // With a null situation, this action leaves the aircraft where it is.
                if(Situation != null)
				 InfiniteRunwayGame.SetSituation(Situation, true);
				RemoveAction(a);

               });
		}

        public static void HighlightArea(Rectangle rectangle, float timeout)
        {
            InfoBubbleTimeout = timeout;
            showHighlightArea = true;
            InfiniteRunwayGame.Instance.RenderingContext.Highlight.Color = Color.Orange;

            // Sizes are divided by the resolution scale, then multiplied by height / 320. For
            // example, a 960 x 640 target at scale 1 gives ratio 2, so the mask spans 1920 x 1280.
            float scale = InfiniteRunwayGame.Instance.RenderingContext.ResolutionScale;
            float screenHeight = InfiniteRunwayGame.Instance.MainRenderTargetHeight / scale;
            float screenWidth = InfiniteRunwayGame.Instance.MainRenderTargetWidth / scale;
            float ratio = screenHeight / 320;

            float borderWidth = 4.0f * ratio;

            float screenWidth_with_relative_scale = screenWidth * ratio;
            float screenHeight_with_relative_scale = screenHeight * ratio;


            // Only the untimed case draws the mask. A timed highlight only sets the colour, the
            // flag and the countdown.
            if (InfoBubbleTimeout == -1)
            {
                // The mask: above, left of, right of and below the control.
                Rectangle rectangle1 = new Rectangle(0, 0, (int)screenWidth_with_relative_scale, rectangle.Y);
                Rectangle rectangle2 = new Rectangle(0, rectangle.Y, rectangle.X, rectangle.Height);
                // For a control at X = 100 with width 50 on a scaled width of 960, the right strip
                // starts at 150 and is 810 wide.
                Rectangle rectangle3 = new Rectangle(rectangle.X + rectangle.Width, rectangle.Y, (int)(screenWidth_with_relative_scale - (rectangle.X + rectangle.Width)), rectangle.Height);
                Rectangle rectangle4 = new Rectangle(0, rectangle.Y + rectangle.Height, (int)screenWidth_with_relative_scale, (int)(screenHeight_with_relative_scale - (rectangle.Y + rectangle.Height)));
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle1);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle2);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle3);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle4);
            }

        }

        public static void HighlightControl(string name)
        {
            // -1 selects the untimed highlight, which draws the full mask around the control.
            HighlightControl(name, -1);
        }

        public static void HighlightControl(string name, float timeout)
        {
            var canvas = (ContainerControl)UIManager.Instance.Root;

            {
                // Throws if no control has the name.
                UIControl c = canvas.FindControl(name);
                Microsoft.Xna.Framework.Rectangle r = c.Bounds;
                LessonBase.HighlightArea(r, timeout);
            }

            // These bars are looked up on every call. The "as" cast leaves a field null when the
            // control is missing or is not a Canvas.
            HighlightCanvas1 = canvas.FindControl("controlSurfaceSensitivityHorizontalBar") as Canvas;
            HighlightCanvas2 = canvas.FindControl("controlSurfaceSensitivityVerticalBar") as Canvas;
            HighlightCanvas3 = canvas.FindControl("controlSurfaceRangeVertical") as Canvas;

            // DEBUG
            if (HighlightCanvas1 != null && HighlightCanvas2 != null)
            {
                Console.WriteLine("-----------------------------------------");
                Console.WriteLine("HorizonalBar X=" + HighlightCanvas1.Bounds.X + " Y=" + HighlightCanvas1.Bounds.Y +
                    " Width=" + HighlightCanvas1.Bounds.Width + " Height=" + HighlightCanvas1.Bounds.Height);
                Console.WriteLine("VertikalBar  X=" + HighlightCanvas2.Bounds.X + " Y=" + HighlightCanvas2.Bounds.Y +
                    " Width=" + HighlightCanvas2.Bounds.Width + " Height=" + HighlightCanvas2.Bounds.Height);
                Console.WriteLine("Vertikal-2Bar  X=" + HighlightCanvas3.Bounds.X + " Y=" + HighlightCanvas3.Bounds.Y +
                    " Width=" + HighlightCanvas3.Bounds.Width + " Height=" + HighlightCanvas3.Bounds.Height);
            }

            // The focus-rectangle alpha range is set whenever both bars exist. The bars are
            // outlined only when the requested name is one of the two sensitivity controls.
            if (HighlightCanvas1 != null && HighlightCanvas2 != null)
            {
                InfiniteRunwayGame game = InfiniteRunwayGame.Instance;
                game.RenderingContext.FocusRectangle.MinimumAlpha = 0;
                game.RenderingContext.FocusRectangle.MaximumAlpha = 128;
                if (name == "controlSurfaceSensitivityVertical" || name == "controlSurfaceSensitivityHorizontal")
                {
                    game.RenderingContext.Highlight.Draw(HighlightCanvas1.Bounds);
                    game.RenderingContext.Highlight.Draw(HighlightCanvas2.Bounds);
                    game.RenderingContext.Highlight.Draw(HighlightCanvas3.Bounds);
                }
            }
        }
        public override void Update(float dt)
        {
            // Tutorial actions are cleared once, on the update where the countdown reaches zero or
            // below.
            if (InfoBubbleTimeout > 0)
			{
				InfoBubbleTimeout -= dt;

				if (InfoBubbleTimeout <= 0)
				{
					InfiniteRunwayGame.ClearTutorialActions();
				}
            				
            }
            if (showHighlightArea)
            {
                // At a steady 60 updates per second each update adds 1, so the highlight
                // disappears after about 1001 updates, roughly 16.7 seconds.
                time = time + dt * 60;
                if (time > 1000)
                {
                    InfiniteRunwayGame.Instance.RenderingContext.Highlight.Color = Color.Transparent;
                    showHighlightArea = false;
                    time = 0;
                    // The sensitivity bars, where the flight's controls have them, lose their colour.
                    if (HighlightCanvas1 != null && HighlightCanvas2 != null)
                    {
                        HighlightCanvas1.BackgroundColor = Color.Transparent;
                        HighlightCanvas2.BackgroundColor = Color.Transparent;
                    }
                }
            }
        }
        
    }
}
