/*
 * Turns a WingDefinition into an array of WingSection objects laid along the span, then updates
 * them each frame. CreateSubdivisions must run first: Update, Render and ApplyForces all return
 * while the sections are null. Update sums each section's lift and drag into the totals after the
 * section has refreshed its state. The constructor subscribes to the definition's PropertyChanged
 * so that part edits rebuild the sections, and Dispose removes that subscription and drops them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        /// <summary>
        /// The wing definition passes on the changes of its parts: the sections are built again.
        /// </summary>
        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// Sections are null at construction time, before the subdivisions are created
			if (subdivisions != null)
				CreateSubdivisions();
        }


        public Wing(WingDefinition wingDefinition, UserAircraft aircraft)
        {
            this.aircraft = aircraft;
            _wingDefinition = wingDefinition;

            _wingDefinition.PropertyChanged += PropertyChanged;
        }

        private void DestroySubdivisions()
        {
            // After this, Update, Render and ApplyForces return at once and part changes no longer
            // rebuild anything.
            subdivisions = null;
        }


        public void RecreateSubdivisions()
        {
            CreateSubdivisions();
        }

        /// <summary>
        /// Cuts each part into its sections along the span. Start and End are fractions of the
        /// wing's span; a left wing is the mirror image of the right one its numbers describe.
        /// </summary>
        public void CreateSubdivisions()
        {
            // With no parts, the existing sections, or null, are kept unchanged.
            if (_wingDefinition.WingPartDefinitions.Length == 0)
                return;

            var sections = new List<WingSection>();
            // Scaling X by -1 reflects the right-wing geometry onto the left side.
            var mirror = _wingDefinition.IsLeftSide ? Matrix.CreateScale(-1, 1, 1) : Matrix.Identity;
            var sweepAndDihedral = Matrix.CreateRotationY(MathHelper.ToRadians((float)_wingDefinition.YRotationAngle)) *
                                   Matrix.CreateRotationZ(MathHelper.ToRadians((float)_wingDefinition.ZRotationAngle));
            // Unit X, turned by the Y and then the Z rotation and then mirrored, is the direction
            // along which the sections are laid out.
            var spanDirection = Vector3.TransformNormal(Vector3.TransformNormal(Vector3.UnitX, sweepAndDihedral), mirror);
            // With span 5 and area 10, the aspect ratio below is 2 · 25 / 10 = 5.
            var span = _wingDefinition.Span;
            // Each definition is half a wing (or a fin), so the aspect ratio counts both halves.
            var aspectRatio = (float)(2 * span * span / _wingDefinition.Area);

            foreach (var definition in _wingDefinition.WingPartDefinitions)
            {
                // A part whose InnerSectionCount is below 1 still gets one section.
                int count = Math.Max(1, definition.InnerSectionCount);
                var root = definition.RootLiftParametersTable;
                // Without a tip table the root is blended with itself, so every section of the
                // part has the root's values.
                var tip = definition.TipLiftParametersTable ?? root;
                var surface = aircraft.ControlSurfaceManager.GetControlSurface(definition.ControlSurface);

                for (int i = 0; i < count; i++)
                {
                    // Sections sit at the middle of equal slices: count 4 gives p = 0.125, 0.375,
                    // 0.625 and 0.875.
                    double p = (i + 0.5) / count;
                    // Start and End are span fractions, so Start 0.2, End 0.6 and p 0.5 put the
                    // section 0.4 of the span out from LocalPositionInMeters.
                    var position = _wingDefinition.LocalPositionInMeters + spanDirection * (float)((definition.Start + (definition.End - definition.Start) * p) * span);
                    // The first tables of root and tip, and then their last tables, are each
                    // blended at p, so both lists must be non-empty.
                    var section = new WingSection(position, definition.ControlSurface, root[0].Blend(tip[0], p),
                                                  root[root.Count - 1].Blend(tip[tip.Count - 1], p), aircraft, this);

                    // Index counts across all parts, so it matches the section's position in the
                    // final array.
                    section.Index = sections.Count;
                    section.SectionRatio = p;
                    section.ParentPartDefinition = definition;
                    section.Twist = definition.RootTwist + (definition.TipTwist - definition.RootTwist) * p;
                    // Each section gets an equal share of the part's chord times length: chord 2,
                    // Start 0.2, End 0.6, span 5 and count 4 give 2 · 0.4 · 5 / 4 = 1.
                    section.Surface = (float)(definition.Chord * (definition.End - definition.Start) * span / count);
                    section.WingArea = (float)_wingDefinition.Area;
                    section.AspectRatio = aspectRatio;
                    section.DragCoeficientConstant = (float)_wingDefinition.DragCoeficient;
                    section.FlapDragCoeficient = definition.FlapDragCoeficient;
                    section.InverseControls = definition.InverseControls;
                    section.ControlSurfaceType = definition.ControlSurface;
                    section.ControlSurface = surface;
                    // Placing mirror on both sides of the rotations makes the left wing's
                    // orientation the mirror image of the right wing's.
                    section.LocalMatrix = mirror * Matrix.CreateRotationX(MathHelper.ToRadians((float)_wingDefinition.XRotationAngle)) * sweepAndDihedral * mirror;
                    // Every factor is orthonormal, so this transpose is also the inverse of
                    // LocalMatrix.
                    section.LocalMatrixTranspose = Matrix.Transpose(section.LocalMatrix);
                    sections.Add(section);
                }
            }

            subdivisions = sections.ToArray();
        }

        public void Update(float dt, ref Matrix inverseAircraftTransformation, ref Vector3 wind)
        {
                if (subdivisions == null) return;

                // The totals restart on each call and hold the sum over all sections afterwards.
                TotalLift = 0;
                TotalDrag = 0;

                foreach (var subdivision in subdivisions)
                {
                    // Each section updates its state from this call's transform and wind before
                    // its lift and drag are computed.
                    subdivision.UpdateSection(ref inverseAircraftTransformation, ref wind);
                    subdivision.UpdateLiftAndDrag();
                    TotalLift += subdivision.LiftForce;
                    TotalDrag += subdivision.CurrentDragForce;
                }
        }

        internal void Render()
        {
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
			// Without this the definition would keep a reference to the wing, and its edits would
			// still rebuild the sections.
			_wingDefinition.PropertyChanged -= PropertyChanged;
			DestroySubdivisions();
        }

        #endregion

    }
}
