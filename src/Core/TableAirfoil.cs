using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Helpers;
using Alvatec.InfiniteRunway.Model;
using Alvatec.InfiniteRunway.ViewModel;
using Microsoft.Xna.Framework;

using Alvatec.InfiniteRunway.Core.Dynamics.Generic.Forces;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.ViewModel.ListPage;

namespace Alvatec.InfiniteRunway.Core
{
    public class TableAirfoil : IAirfoil
    {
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

        public void UpdateLift()
        {
            var parameters = parentSection.GetProperty("liftCoefficientParameters") as PartLiftParameters;
            if (parameters != null)
            {
                liftCoeficient = parameters.Interpolator.GetY(angleOfAttack);
                if (updateStallData)
                {
                    stallProximity = (float)Math.Log(1 / Math.Abs(parameters.Interpolator.GetY(angleOfAttack)));
                    stallSectionIndex = parentSection.Index;
                    updateStallData = false;
                }
            }
            else liftCoeficient = 0;

            liftCoeficient *= (velocity * velocity * area);
        }

        public void UpdateDrag()
        {
            var a1 = System.Diagnostics.Stopwatch.StartNew();

            var centralPosition = Vector3.Transform(new Vector3(
                (float)parentSection.GetProperty("DragCenter_X"),
                (float)parentSection.GetProperty("DragCenter_Y"),
                (float)parentSection.GetProperty("DragCenter_Z")), parentSection.ParentWing.Aircraft.AircraftController.WorldTransform);

            var worldCenterOfMass = parentSection.ParentWing.Aircraft.AircraftController.CenterOfMass;

            var velocity = parentSection.Wing.Aircraft.AircraftController.LinearVelocity;

            var vAngle = new Vector3(0, 1, 0);
            if (velocity.Length() > 0)
            {
                vAngle = velocity;
                vAngle.Normalize();
            }
            else
            {
                var vAngular = parentSection.Wing.Aircraft.AircraftController.AngularVelocity;

                if (vAngular.Length() > 0)
                    vAngular.Normalize();

                vAngle = Vector3.Transform(new Vector3(1, 0, 0), Matrix.CreateRotationZ((vAngular.X + (float)parentSection.Wing.Aircraft.AircraftController.Propeller.PropellerForcesController.CurrentForce)));
            }

            double weiWaveDrag = 0;
            if (waveDragInterpolator != null)
                weiWaveDrag = waveDragInterpolator.GetY(angleOfAttack) / 100;
            float u2 = (float)(velocity.Length()) * 90 / 261f;
           
            weiWaveDrag = weiWaveDrag * u2;

            var force = vAngle;
            
            force *= (float)(velocity.Length() * velocity.Length() * (liftInducedDrag + flapParasiticDrag + wingParasiticDrag + weiWaveDrag)*area);

            force *= -1;

            parentSection.ParentWing.Aircraft.ApplyWingDragForceByWinds(force,
                centralPosition - worldCenterOfMass, a1.ElapsedMilliseconds);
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
