namespace Alvatec.Framework
{
    /// <summary>
    /// A value that moves toward its target at Rate units per second on each Update, so a reading
    /// or a surface eases to a new setting instead of jumping to it.
    /// </summary>
    public class FloatInterpolator
    {
        public float Value { get; set; }

        public float Target { get; set; }

        public float Rate { get; set; }

        public FloatInterpolator(float value, float rate)
        {
            Value = value;
            Target = value;
            Rate = rate;
        }

        public float Update(float dt)
        {
            float step = Rate * dt;
            if (Target > Value) Value = System.Math.Min(Value + step, Target);
            else Value = System.Math.Max(Value - step, Target);
            return Value;
        }
    }
}
