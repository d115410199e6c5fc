/*
 * Computes one wing section's lift and drag forces from its lift tables, the air density and speed
 * of sound of the aircraft's atmosphere, the height above ground and the settings of the owning
 * WingSection. UpdateLift turns angle of attack and flap angle into a lift coefficient and a
 * force. UpdateDrag builds its drag coefficient from that lift coefficient, so it should run after
 * UpdateLift in each step. Results stay in fields and are read back through the properties.
 */
using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway.Core
{
    public class TableAirfoil : IAirfoil
    {
        /// <summary>
        /// Multiplies the ideal induced drag CL² / (π · AR) in UpdateDrag, raising it by a tenth.
        /// </summary>
        private const double k = 1.1;

        private TableInterpolator waveDragInterpolator;

        private double lastLiftCoeficient = double.NaN;
        private double lastAngle = double.NaN;

        private WingSection parentSection;
        private double area;
        private double thickness;
        private double camber;
        private double flapAngle;
        private double angleOfAttack;
        private double aspectRatio;
        private double dragForce;
        private double velocity;
        private double liftCoeficient;
        private float stallProximity;
        private bool updateStallData;
        private int stallSectionIndex;
        private double liftForce;

        private double parasiticDrag;
        private double liftInducedDrag;
        private double exposedArea;
        private double exposedRatio;
        private double flapParasiticDrag;
        private double wingParasiticDrag;
        private double waveDrag;
        private double groundEffect;

        public WingSection ParentSection { get { return parentSection; } set { parentSection = value; } }
        public double Area { get { return area; } set { area = value; } }
        public double Thickness { get { return thickness; } set { thickness = value; } }
        public double Camber { get { return camber; } set { camber = value; } }
        public double FlapAngle { get { return flapAngle; } set { flapAngle = value; } }
        public double AngleOfAttack { get { return angleOfAttack; } set { angleOfAttack = value; } }
        public double AspectRatio { get { return aspectRatio; } set { aspectRatio = value; } }
        public double DragForce { get { return dragForce; } set { dragForce = value; } }
        public double Velocity { get { return velocity; } set { velocity = value; } }
        public double LiftCoeficient { get { return liftCoeficient; } set { liftCoeficient = value; } }
        public float StallProximity { get { return stallProximity; } set { stallProximity = value; } }
        public bool UpdateStallData { get { return updateStallData; } set { updateStallData = value; } }
        public int StallSectionIndex { get { return stallSectionIndex; } set { stallSectionIndex = value; } }
        public double LiftForce { get { return liftForce; } set { liftForce = value; } }

        /// <summary>
        /// Wave drag sets in from Mach 0.7 and reaches the aircraft's whole wave drag coefficient
        /// at Mach 1.
        /// </summary>
        public TableAirfoil()
        {
            // Read with the Mach number as X, the result scales the aircraft's
            // WaveDragCoefficient, for example to half of it at Mach 0.9.
            waveDragInterpolator = new TableInterpolator(new float[] { 0.7f, 0.8f, 0.9f, 1.0f }, new float[] { 0f, 0.1f, 0.5f, 1f });
        }

        private double DynamicPressure
        {
            // Dynamic pressure ½ρv², shared by both forces; density 1.225 and velocity 50 give 0.5
            // · 1.225 · 2500 = 1531.25.
            get { return 0.5 * parentSection.Aircraft.Atmosphere.AirDensity * velocity * velocity; }
        }

        public void UpdateLift()
        {
            var parameters = parentSection.LiftParameters;
            // The section's DragParameters serves here as the flaps-down lift table.
            var flapsDown = parentSection.DragParameters;
            // Without a clean table the coefficient is 0, and stallProximity and stallSectionIndex
            // keep their previous values.
            if (parameters != null)
            {
                // With flaps, FlapDeflection 30 and flapAngle 15 move this value halfway toward
                // the flaps-down table's value at the same angle, so 0.8 and 1.2 give 1.0.
                liftCoeficient = parameters.Interpolator.GetY(angleOfAttack);
                // The flap setting moves the lift from the clean table toward the flaps-down one.
                if (flapAngle != 0 && flapsDown != null && flapsDown.FlapDeflection != 0)
                    liftCoeficient += (flapsDown.Interpolator.GetY(angleOfAttack) - liftCoeficient) * flapAngle / flapsDown.FlapDeflection;
                // 1 at the angle of the table's greatest lift, where the wing stalls.
                stallProximity = (float)(angleOfAttack / parameters.StallAngle);
                // The stall proximity above is 0.8 at an angle of 12 against a stall angle of 15,
                // and it exceeds 1 past the stall; the index records which section produced it.
                stallSectionIndex = parentSection.Index;
            }
            else liftCoeficient = 0;

            // Close to the ground, within about a wing span, the wing lifts more.
            var part = parentSection.ParentPartDefinition;
            var height = parentSection.Aircraft.State.AltitudeAGL;
            // Wing sets AspectRatio to 2·span²/Area, so this root comes to 2·span, the span of
            // both halves together.
            var span = Math.Sqrt(2 * parentSection.WingArea * parentSection.AspectRatio);
            // The bonus falls linearly from GroundEffectCoeficient at height 0 to nothing at one
            // span; a coefficient of 0.2 at half the span gives 1.1, and above the span the factor
            // stays 1.
            groundEffect = 1 + part.GroundEffectCoeficient * Math.Max(0, 1 - height / span);

            // The part's LiftMultiplier scales the final force on top of the ground effect.
            liftForce = liftCoeficient * DynamicPressure * area * groundEffect * part.LiftMultiplier;
        }

        public void UpdateDrag()
        {
            // Parasitic drag of the wing and its flaps, drag due to lift, and wave drag near Mach 1.
            var flapsDown = parentSection.DragParameters;
            wingParasiticDrag = parentSection.DragCoeficientConstant;
            // Flap drag follows the flap's share of full deflection: FlapDragCoeficient 0.04 at
            // half deflection adds 0.02, and it is 0 without a flaps-down table.
            flapParasiticDrag = flapsDown != null && flapsDown.FlapDeflection != 0 ? parentSection.FlapDragCoeficient * flapAngle / flapsDown.FlapDeflection : 0;
            // Uses the coefficient from the last UpdateLift and this airfoil's own AspectRatio,
            // which must be non-zero; CL 1.0 and AR 8 give 1.1 / (π · 8) ≈ 0.0438.
            liftInducedDrag = k * liftCoeficient * liftCoeficient / (Math.PI * aspectRatio);
            var atmosphere = parentSection.Aircraft.Atmosphere;
            // Velocity over the speed of sound is the Mach number that the wave-drag table reads.
            waveDrag = waveDragInterpolator.GetY(velocity / atmosphere.SpeedOfSound) * parentSection.Aircraft.Configuration.WaveDragCoefficient;
            parasiticDrag = wingParasiticDrag + flapParasiticDrag + waveDrag;

            // Both terms are coefficients per unit area, so the force is their sum times dynamic
            // pressure and section area, with neither ground effect nor LiftMultiplier.
            dragForce = (parasiticDrag + liftInducedDrag) * DynamicPressure * area;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public double ParasiticDrag { get { return parasiticDrag; } set { parasiticDrag = value; } }
        public double LiftInducedDrag { get { return liftInducedDrag; } set { liftInducedDrag = value; } }
        public double ExposedArea { get { return exposedArea; } set { exposedArea = value; } }
        public double ExposedRatio { get { return exposedRatio; } set { exposedRatio = value; } }
        public double FlapParasiticDrag { get { return flapParasiticDrag; } set { flapParasiticDrag = value; } }
        public double WingParasiticDrag { get { return wingParasiticDrag; } set { wingParasiticDrag = value; } }
        public double WaveDrag { get { return waveDrag; } set { waveDrag = value; } }
        public double GroundEffect { get { return groundEffect; } set { groundEffect = value; } }
    }
}
