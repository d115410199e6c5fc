using Alvatec.InfiniteRunway.Core;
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
		/// Seconds left before tutorial actions are cleared. The value -1 means no countdown and
		/// also selects the four-rectangle mask in HighlightArea.
		/// </summary>
		protected static float InfoBubbleTimeout;
		protected  SituationStartLocation startLocation;
        protected static bool showHighlightArea;
        protected static Canvas HighlightCanvas1;
        protected static Canvas HighlightCanvas2;
        protected static Canvas HighlightCanvas3;
        /// <summary>
        /// Highlight fade counter. It grows by dt * 60 per update and clears the highlight once it
        /// passes 1000.
        /// </summary>
        private float time;

		public override SituationStartLocation Situation
		{
			get { return startLocation; }
		}

        protected void ShowMessage(string message)
        {
            ScriptAction a = null;

            GameManager.GiveTakeoffClearance(false);

            // Delayed by 0.1 instead of firing at once. It calls the two-argument overload with
            // zero, meaning no timeout.
            a = GameManager.StartAction<WeatherAction>(0.1f, delegate
            {
                ShowMessage(message, 0.0f);
                RemoveAction(a);
            });
        }

		public override void Start()
		{
            time = 0;
			// Tutorial mode is switched on at once. The weather swap and the situation change wait
			// 0.1 so they happen inside the action loop.
			GameManager.TutorialMode = true;
			ScriptAction a=null;

			a = GameManager.StartAction<WeatherAction>(0.1f, delegate
			{
				InformationBubble.Hide();

				// Depends on package 1 having at least four weather keyframes.
				World.Weather.Swap(SceneryResources.Packages[1].Weather.Keyframes[3], 0, 1);

				World.Weather.Reset();
                
                if(Situation != null)
				 GameManager.SetSituation(Situation, true);
				RemoveAction(a);

               });
		}

        public static void HighlightArea(Rectangle rectangle, float timeout)
        {
            InfoBubbleTimeout = timeout;
            showHighlightArea = true;
            InfiniteRunwayGame.Instance.RenderingContext.Highlight.Color = Color.Orange;

            float scale = TouchHelper.APPLICATION.RenderingContext.ResolutionScale;
            float screenHeight = TouchHelper.APPLICATION.MainRenderTargetHeight / scale;
            float screenWidth = TouchHelper.APPLICATION.MainRenderTargetWidth / scale;
            // Scales against a 320-unit reference height. A 640-high screen gives ratio 2 and a
            // border of 8.
            float ratio = screenHeight / 320;

            float borderWidth = 4.0f * ratio;

            float screenWidth_with_relative_scale = screenWidth * ratio;
            float screenHeight_with_relative_scale = screenHeight * ratio;


            // Only the untimed case draws the mask. Timed calls just set the colour and start the
            // countdown.
            if (InfoBubbleTimeout == -1)
            {
                // In this branch the border equals twice the target width. For a control 40 wide
                // that is 80.
                borderWidth = rectangle.Width * 2.0f;
                Rectangle rectangle1 = new Rectangle(0, 0, (int)screenWidth_with_relative_scale, (int)rectangle.Y);
                Rectangle rectangle2 = new Rectangle(0, rectangle.Y, (int)rectangle.X + (int)borderWidth, rectangle.Height + (int)borderWidth);
                Rectangle rectangle3 = new Rectangle(rectangle.X + rectangle.Width, rectangle.Y, (int)(screenWidth_with_relative_scale - (rectangle.X + rectangle.Width)), rectangle.Height);
                Rectangle rectangle4 = new Rectangle(0 + rectangle.Width + (int)(2.0f * borderWidth), rectangle.Y + rectangle.Height + (int)borderWidth, (int)(screenWidth_with_relative_scale - rectangle.Width), (int)(screenHeight_with_relative_scale - (rectangle.Y + rectangle.Height)));
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle1);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle2);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle3);
                InfiniteRunwayGame.Instance.RenderingContext.Highlight.Draw(rectangle4);
            }

        }

        public static void HighlightControl(string name)
        {
            // Passing -1 means the highlight stays until the fade in Update removes it.
            HighlightControl(name, -1);
        }

        public static void HighlightControl(string name, float timeout)
        {
            Canvas canvas = TouchHelper.APPLICATION.CloudService.Options.BackgroundTheme;

            using (new Overlay(canvas))
            {
                // The direct cast throws if the name is missing or is not a MultiTouchControl.
                MultiTouchControl c = (MultiTouchControl)canvas.FindControl(name);
                Microsoft.Xna.Framework.Rectangle r = new Microsoft.Xna.Framework.Rectangle(c.InnerX, c.InnerY, c.Width, c.Height);
                LessonBase.HighlightArea(r, timeout);
            }

            HighlightCanvas1 = TouchHelper.APPLICATION.CloudService.Options.BackgroundTheme.FindControl("controlSurfaceSensitivityHorizontalBar") as Canvas;
            HighlightCanvas2 = TouchHelper.APPLICATION.CloudService.Options.BackgroundTheme.FindControl("controlSurfaceSensitivityVerticalBar") as Canvas;
            HighlightCanvas3 = TouchHelper.APPLICATION.CloudService.Options.BackgroundTheme.FindControl("controlSurfaceRangeVertical") as Canvas;

            // DEBUG
            if (HighlightCanvas1 != null && HighlightCanvas2 != null)
            {
                Console.WriteLine("-----------------------------------------");
                Console.WriteLine("HorizonalBar X=" + HighlightCanvas1.RenderingBounds.X + " Y=" + HighlightCanvas1.RenderingBounds.Y +
                    " Width=" + HighlightCanvas1.RenderingBounds.Width + " Height=" + HighlightCanvas1.RenderingBounds.Height);
                Console.WriteLine("VertikalBar  X=" + HighlightCanvas2.RenderingBounds.X + " Y=" + HighlightCanvas2.RenderingBounds.Y +
                    " Width=" + HighlightCanvas2.RenderingBounds.Width + " Height=" + HighlightCanvas2.RenderingBounds.Height);
                // Reads HighlightCanvas3 although only canvases 1 and 2 are null-checked.
                Console.WriteLine("Vertikal-2Bar  X=" + HighlightCanvas3.RenderingBounds.X + " Y=" + HighlightCanvas3.RenderingBounds.Y +
                    " Width=" + HighlightCanvas3.RenderingBounds.Width + " Height=" + HighlightCanvas3.RenderingBounds.Height);
            }

            if (HighlightCanvas1 != null && HighlightCanvas2 != null)
            {
                Alvatec.InfiniteRunway.Core.InfiniteRunwayCore core = TouchHelper.APPLICATION.CloudService.Options.BackgroundTheme.Services.GetService<Alvatec.InfiniteRunway.Core.InfiniteRunwayCore>();
                core.RenderingContext.FocusRectangle.MinimumAlpha = 0;
                core.RenderingContext.FocusRectangle.MaximumAlpha = 128;
                // The sensitivity bars are drawn only when one of these two control names is
                // highlighted.
                if (name == "controlSurfaceSensitivityVertical" || name == "controlSurfaceSensitivityHorizontal")
                {
                    core.RenderingContext.Highlight.Draw(HighlightCanvas1.RenderingBounds);
                    core.RenderingContext.Highlight.Draw(HighlightCanvas2.RenderingBounds);
                    core.RenderingContext.Highlight.Draw(HighlightCanvas3.RenderingBounds);
                }
            }
        }
        public override void Update(float dt)
        {
            if (InfoBubbleTimeout > 0)
			{
				// Counts down only positive timeouts. Clearing happens once, on the update where
				// the value first drops to zero or below.
				InfoBubbleTimeout -= dt;

				if (InfoBubbleTimeout <= 0)
				{
					GameManager.ClearTutorialActions();
				}
            				
            }
            if (showHighlightArea)
            {
                time = time + dt * 60;
                if (time > 1000)
                {
                    InfiniteRunwayGame.Instance.RenderingContext.Highlight.Color = Color.Transparent;
                    showHighlightArea = false;
                    time = 0;
                    // Canvas 1 and canvas 2 must be non-null by now. Reaching this point while
                    // either is null throws.
                    HighlightCanvas1.Color.A = 0;
                    HighlightCanvas2.Color.A = 0;
                }
            }
        }
        
    }
}
