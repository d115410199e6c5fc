/*
 * Runs one PID loop. Each Update takes the error between the target, or its override when enabled,
 * and CurrentValue. It sums the proportional term, a clamped integral and the derivative term
 * using Parameters' gains, then clamps the result into Output. UpdateParameters can swap
 * Parameters from AdvancedParameters' altitude schedule between updates. Reset arms the first-run
 * path, which starts the integral at InitialOutput so engaging causes no jump; without a Reset,
 * the first Update takes the normal path.
 */
namespace Alvatec.InfiniteRunway.Core
{
    public class PIDController
    {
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
        private float initialOutput;
        private bool isInitialRun;
        private bool enableParameterUpdates;
        private bool enableTargetValueOverride;
        private float targetValueOverride;
        private bool enableOutputSmoothing;

        public float Error { get { return error; } set { error = value; } }
        public float PreviousError { get { return previousError; } set { previousError = value; } }
        public float P { get { return p; } set { p = value; } }
        public float I { get { return i; } set { i = value; } }
        public float D { get { return d; } set { d = value; } }
        public AdvancedPIDControllerDefinition AdvancedParameters { get { return advancedParameters; } set { advancedParameters = value; } }
        public bool EnableParameterUpdates { get { return enableParameterUpdates; } set { enableParameterUpdates = value; } }

        public void UpdateParameters(float referenceValue)
        {
            if (!enableParameterUpdates || advancedParameters == null || advancedParameters.Steps == null) return;
            // Steps[0] applies whatever the reference, and each later step at or below the
            // reference overrides it, so the last match in array order wins. E.g. steps at 0,
            // 10000 and 25000 with a reference of 12000 end on the 10000 step, and a reference
            // below every step still gets Steps[0].
            foreach (var step in advancedParameters.Steps)
                if (step.Altitude <= referenceValue || step == advancedParameters.Steps[0]) parameters = step.Definition;
        }

        public PIDControllerDefinition Parameters { get { return parameters; } set { parameters = value; } }
        public float TargetValue { get { return targetValue; } set { targetValue = value; } }
        public bool EnableTargetValueOverride { get { return enableTargetValueOverride; } set { enableTargetValueOverride = value; } }
        public float TargetValueOverride { get { return targetValueOverride; } set { targetValueOverride = value; } }
        public float CurrentValue { get { return currentValue; } set { currentValue = value; } }
        public float Output { get { return output; } set { output = value; } }
        public float InitialOutput { get { return initialOutput; } set { initialOutput = value; } }
        public bool EnableOutputSmoothing { get { return enableOutputSmoothing; } set { enableOutputSmoothing = value; } }

        public void Update(float dt)
        {
            if (dt <= 0 || parameters == null) return;
            error = (enableTargetValueOverride ? targetValueOverride : targetValue) - currentValue;
            // Makes the first derivative zero rather than a spike from a stale previous error.
            if (isInitialRun) previousError = error;
            p = parameters.Kp * error;
            d = parameters.Kd * (error - previousError) / dt;
            // The first run after a reset starts the integral where the output already stands, so
            // engaging moves nothing at once.
            i = isInitialRun ? initialOutput - p : i + parameters.Ki * error * dt;
            // Clamping the integral itself, before the sum, keeps a lasting error from winding it
            // past ±MaxI; e.g. with MaxI 0.5, an integral of 0.7 becomes 0.5.
            i = System.Math.Max(-parameters.MaxI, System.Math.Min(parameters.MaxI, i));
            var value = System.Math.Max(parameters.MinOutput, System.Math.Min(parameters.MaxOutput, p + i + d));
            // Smoothing moves the output a fraction min(1, 4·dt) toward the clamped value: 20% per
            // step at dt 0.05, and all the way from dt 0.25. The first run after Reset always
            // takes the value as it is.
            output = enableOutputSmoothing && !isInitialRun ? output + (value - output) * System.Math.Min(1, dt * 4) : value;
            previousError = error;
            isInitialRun = false;
        }

        public void Reset()
        {
            error = previousError = p = i = d = 0;
            output = initialOutput;
            isInitialRun = true;
        }

        internal void AutoTune()
        {
        }
    }
}
