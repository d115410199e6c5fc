/*
 * Defines the first tutorial lesson and its tutorial actions. TutorialScriptActionBase completes
 * when its ValidationFunction stays true for ValueReachedTimeout seconds after an optional start
 * delay has run down. The subclasses differ only in what they validate. WaitScriptAction always
 * validates, and its bubble variant also clears tutorial actions when it starts. The turn action
 * validates once it has seen headings on both sides of 180 degrees.
 */
using Alvatec.Analytics.Clients;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Scripting;
using Alvatec.Simulation.Aircraft;
using Alvatec.Simulation.Scenery;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat;
using RunwayEngine.Chat.Services;
using System;

namespace Alvatec.InfiniteRunway
{
    public class Tutorial01Script : LessonBase
    {
        private static InformationBubble bubble;
        private static InformationBubble warningBubble;

        public static InformationBubble Bubble
        {
            set { bubble = value; }
        }

        public static InformationBubble WarningBubble
        {
            set { warningBubble = value; }
        }

        /// <summary>
        /// LessonBase.Start applies this property, so the lesson starts from situation 6 of package
        /// 1, not from the situation 7 stored in startLocation.
        /// </summary>
        public override SituationStartLocation Situation
		{
			get { return SceneryResources.Packages[1].Situations[6]; }
		}

        public Tutorial01Script()
        {
            startLocation = SceneryResources.Packages[1].Situations[7];
        }

		public override void Start()
		{
			base.Start();
		}

    }

    /// <summary>
    /// ScriptAction that wait for value reached together with a startwait option
    /// </summary>
    public class TutorialScriptActionBase : ScriptAction
    {
        // ValueReached Start options  
        float valueReachedStartTime;
        public float ValueReachedStartTime
        {
            set { valueReachedStartTime = value; }
        }
        protected float valueReachedTimeout;
        public float ValueReachedTimeout
        {
            set { valueReachedTimeout = value; }
        }

        /// <summary>
        /// How long the validation has held without a break.
        /// </summary>
        float valueReachedHeld;

        // validation: nameOfActionToValidate.ValidationFunction = () => ... in lambda
        public Func<TutorialScriptActionBase, bool> ValidationFunction;

        /// <summary>
        /// calls Complete if Value is reached and timeout expired
        /// </summary>
        public override void Update(float dt)
        {
            base.Update(dt);

            if (this.ValidationFunction != null)
            {
                if (this.ValidationFunction(this))
                {
                    // While validation holds, the start delay is used up first and only then does
                    // held time build. A false result resets the held time but not the delay. For
                    // example, with delay 1, timeout 2, dt 0.5 and validation always true: updates
                    // 1 and 2 drain the delay, updates 3 to 6 add 0.5 each, and update 6 reaches 2
                    // and completes.
                    if (this.valueReachedStartTime > 0)
                    {
                        this.valueReachedStartTime -= dt;
                    }
                    else
                    {
                        // Complete fires once the hold reaches the timeout.
                        this.valueReachedHeld += dt;
                        if (this.valueReachedHeld >= this.valueReachedTimeout)
                        {
                            this.Complete();
                        }
                    }
                }
                else
                {
                    // Reset ValidationTimeout
                    this.valueReachedHeld = 0;
                }
            }
        }
    }

    public class Complete360DegreesTurnAction : TutorialScriptActionBase
    {
        protected bool Heading1Completed = false;
        protected bool Heading2Completed = false;
        public Complete360DegreesTurnAction()
        {
            // With the default zero delay and timeout, the action completes on the first update
            // where both flags are set.
            this.ValidationFunction = action => Heading1Completed && Heading2Completed;
            this.Attach(action =>
            {
                // The heading is truncated to whole degrees. Values below 180 set the first flag
                // and all others set the second, so the two halves can be seen in either order.
                int heading = (int)InfiniteRunwayCore.Instance.Aircraft.State.HeadingTrue;
                if (heading < 180)
                    Heading1Completed = true;
                else 
                    Heading2Completed = true;
            });
        }
    }

    public class WaitScriptAction : TutorialScriptActionBase
    {
         public WaitScriptAction(float timeout )
        {
            valueReachedTimeout = timeout;
            // Always true, so completion depends only on the start delay and the timeout.
            ValidationFunction = action => true;
        }
    }

    public class InformationBubbleEmptyAction : WaitScriptAction
    {
        InformationBubble bubble;

        public InformationBubbleEmptyAction(float timeout)
            : base(timeout)
        {
        }

        public override void Start()
        {
            base.Start();
            // Clears tutorial actions when this action starts, before its wait begins counting.
            InfiniteRunwayGame.ClearTutorialActions();
        }
    }

    public class ShuttleCameraApproachSide : TowerCamera
    {
        protected override void UpdateCameraPosition()
        {
            base.UpdateCameraPosition();
        }
    }

}
