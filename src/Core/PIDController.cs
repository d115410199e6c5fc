namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// PID controller state. It holds plain gains in Parameters and optional altitude-stepped gains
    /// in AdvancedParameters.
    /// </summary>
    public class PIDController
    {
        /// <summary>
        /// Error and previousError are protected so subclasses can read the loop state.
        /// </summary>
        protected float error;
        protected float previousError;
        private float p;
        private float i;
        private float d;
        private AdvancedPIDControllerDefinition advancedParameters;
        private PIDControllerDefinition parameters;
        private float targetValue;
        private float currentValue;
        private float output;
        /// <summary>
        /// InitialOutput and isInitialRun mark the first update after a reset.
        /// </summary>
        private float initialOutput;
        private bool isInitialRun;
        private bool enableParameterUpdates;
        private bool enableTargetValueOverride;
        private float targetValueOverride;
        private bool enableOutputSmoothing;

        public float Error { set{} }
        public float PreviousError { set{} }
        public float P { set{} }
        public float I { set{} }
        public float D { set{} }
        public AdvancedPIDControllerDefinition AdvancedParameters { set{} }
        public bool EnableParameterUpdates { set{} }

        /// <summary>
        /// Takes the value used to pick gains from the advanced step table when parameter updates
        /// are enabled.
        /// </summary>
        public void UpdateParameters(float referenceValue)
        {
        }

        public PIDControllerDefinition Parameters { set{} }
        public float TargetValue { set{} }
        public bool EnableTargetValueOverride { set{} }
        public float TargetValueOverride { set{} }
        public float CurrentValue { set{} }
        public float Output { set{} }
        public float InitialOutput { set{} }
        public bool EnableOutputSmoothing { set{} }

        /// <summary>
        /// dt is the frame time step used for the integral and derivative terms.
        /// </summary>
        public void Update(float dt)
        {
        }

        public void Reset()
        {
        }

        internal void AutoTune()
        {
        }
    }
}
