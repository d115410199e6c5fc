using System;
using Alvatec.InfiniteRunway.Helpers;
using Alvatec.InfiniteRunway.Model;


using Alvatec.InfiniteRunway.Core.Headquarters;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.Core.Dynamics;
using Alvatec.InfiniteRunway.Utils;
using System.ComponentModel;

namespace Alvatec.InfiniteRunway.Core
{
    public class Wing : IDisposable
    {
        private UserAircraft aircraft;
        private WingDefinition _wingDefinition;
        private bool _enabled;

        public UserAircraft Aircraft
        {
            get { return aircraft; }
            set { aircraft = value; } }

        public bool Enabled { get { return _enabled; } set { _enabled = value;} }

        public double TotalLift { get; private set; }

        public double TotalDrag { get; private set; }

        private WingSection[] subdivisions;
        public WingSection[] Sections { get { return subdivisions; } set { subdivisions = value; } }

        public WingDefinition WingDefinition { get { return _wingDefinition; } set { _wingDefinition = value; } }

        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var definition = sender as WingPartDefinition;
            if (definition == null) return;

            var index = Array.IndexOf(_wingDefinition.WingPartDefinitions, definition);
			// Sections are null at construction time, before the subdivisions are created
			if (subdivisions == null || index < 0 || index >= subdivisions.Length)
				return;
            subdivisions[index].SetElementVisibility(definition.IsSectionVisible ? 0xFF : 0x00);

            switch (e.PropertyName)
            {
                case "IsSectionDestructible":
                    subdivisions[index].Destructable = definition.IsSectionDestructible;
                    break;
                case "SectionDestructionMessageId":
                    subdivisions[index].SectionDestructionMessageId = definition.SectionDestructionMessageId;
                    break;
            }
        }


        public Wing(WingDefinition wingDefinition, UserAircraft aircraft)
        {
            this.aircraft = aircraft;
            _wingDefinition = wingDefinition;

            _wingDefinition.PropertyChanged += PropertyChanged;
        }

        private void DestroySubdvisions()
        {
            if (subdivisions == null) return;
            foreach (var subdivision in subdivisions)
                subdivision.Destroy();
        }


        private void UpdateAirfoil()
        {
            if (subdivisions == null) return;
            foreach (var subdivision in subdivisions)
                subdivision.UpdateAirfoil();
        }


        public void RecreateSubdivisions()
        {
            CreateSubdivisions();
        }

        public void CreateSubdivisions()
        {
            if (_wingDefinition.WingPartDefinitions.Length == 0)
                return;

            subdivisions = new WingSection[_wingDefinition.WingPartDefinitions.Length];

            var currentSpan = 0.0;

            for (int i = 0; i < _wingDefinition.WingPartDefinitions.Length; i++)
            {
                WingPartDefinition definition = _wingDefinition.WingPartDefinitions[i];

                double p = currentSpan / (i == 0 ? 1.0 : (double)(i));

                var section = new Fuselage(this, Aircraft.ModelInfo, Aircraft.AircraftController, null, i, (float)p, definition.Chord, definition.Span);

                subdivisions[i] = section;

                subdivisions[i].SetElementVisibility(definition.IsSectionVisible ? 0xFF : 0x00);
                subdivisions[i].Destructable = definition.IsSectionDestructible;
                subdivisions[i].SectionDestructionMessageId = definition.SectionDestructionMessageId;


                var position = _wingDefinition.LocalPositionInMeters + definition.LocalPositionInMeters;
                subdivisions[i].Position = position;

                var quaternion = Quaternion.CreateFromYawPitchRoll((float)MathHelper.ToRadians((float)_wingDefinition.ZRotationAngle),
                                                                    (float)MathHelper.ToRadians((float)_wingDefinition.YRotationAngle),
                                                                    (float)MathHelper.ToRadians((float)_wingDefinition.XRotationAngle));

                subdivisions[i].Quaternion = quaternion;

                if (subdivisions[i].IsMainElement)
                {
                    subdivisions[i].GetProperty("DragCenter_X", (float)definition.LocalPositionInMeters.X);
                    subdivisions[i].GetProperty("DragCenter_Y", (float)(definition.LocalPositionInMeters.Y + (i == 0 ? 0f : (float)subdivisions[i - 1].GetProperty("DragCenter_Y"))));
                    subdivisions[i].GetProperty("DragCenter_Z", (float)definition.LocalPositionInMeters.Z);
                }



                currentSpan += definition.Span;
            }

            foreach (var subdivision in subdivisions)
            {
                subdivision.Complete(subdivisions);
            }
        }

        public void Update(float dt, ref Matrix inverseAircraftTransformation, ref Vector3 wind)
        {
                if (subdivisions == null) return;

                TotalLift = 0;
                TotalDrag = 0;

                foreach (var subdivision in subdivisions)
                {
                    // converts the world wind vector to an aircraft-relative vector.
                    var invAc = inverseAircraftTransformation;
                    invAc.Translation = Vector3.Zero;
                    var localWind = Vector3.Transform(wind, invAc);

                    subdivision.Wind = localWind;
                    subdivision.Update(dt, ref inverseAircraftTransformation, ref wind);

                    subdivision.Airfoil.UpdateLift();
                    subdivision.Airfoil.UpdateDrag();
                    TotalLift += subdivision.Airfoil.LiftForce;
                    TotalDrag += subdivision.Airfoil.DragForce;
                }
        }

        internal void Render()
        {
            UpdateAirfoil();
            if (subdivisions == null) return;
            foreach (var subdivision in subdivisions)
            {
                subdivision.Render();
            }
        }

        internal void ApplyForces()
        {
            if (subdivisions == null) return;
            foreach (var subdivision in subdivisions)
                subdivision.ApplyForces();            
        }

        #region IDisposable Members

        public void Dispose()
        {
			_wingDefinition.PropertyChanged -= PropertyChanged;
			DestroySubdvisions();
        }

        #endregion

    }
}
