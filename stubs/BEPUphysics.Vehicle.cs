// Stand-in for BEPUphysics v1's raycast vehicle (namespace BEPUphysics.Vehicle): wheels on one entity,
// each a ray cast down its suspension against the Space's other bodies and terrain (through Jitter2's
// ray cast). Each fixed step a wheel in contact pushes the body with its spring and damper; then the
// wheels' friction impulses are solved together over a few passes: each holds the body against sliding
// sideways up to its grip, and brakes or rolls along its heading.
using System;
using System.Collections.Generic;
using Jitter2.Collision.Shapes;
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;

namespace BEPUphysics.Vehicle
{
    public class Vehicle : ISpaceObject
    {
        public Vehicle(Entity body)
        {
            this.Body = body;
        }

        public Entity Body { get; }

        public List<Wheel> Wheels { get; } = new List<Wheel>();

        public Space Space { get; set; }

        public void AddWheel(Wheel wheel)
        {
            this.Wheels.Add(wheel);
            wheel.Vehicle = this;
        }

        public void RemoveWheel(Wheel wheel)
        {
            if (this.Wheels.Remove(wheel))
            {
                wheel.Vehicle = null;
                wheel.HasSupport = false;
            }
        }

        internal void Update(float dt)
        {
            foreach (var wheel in this.Wheels)
                wheel.UpdateSuspension(dt);
            for (int pass = 0; pass < 8; pass++)
                foreach (var wheel in this.Wheels)
                    wheel.SolveFriction();
            foreach (var wheel in this.Wheels)
                wheel.SlidingFriction.HasTraction = wheel.HasSupport && Math.Abs(wheel.sideImpulse) < wheel.sideLimit;
        }
    }

    public class RaycastWheelShape
    {
        public float Radius;
        public Matrix LocalGraphicTransform;
        /// <summary>Turn of the wheel about the suspension's up axis, in radians; positive turns left.</summary>
        public float SteeringAngle;

        public RaycastWheelShape(float radius, Matrix localGraphicTransform)
        {
            this.Radius = radius;
            this.LocalGraphicTransform = localGraphicTransform;
        }

        /// <summary>The wheel's place in the world: at the end of the suspension, turned by the steering.</summary>
        public Matrix WorldTransform { get; internal set; }
    }

    public class WheelSuspension
    {
        public float StiffnessConstant;
        public float DampingConstant;
        public Vector3 LocalDirection;
        public float RestLength;
        public Vector3 LocalAttachmentPoint;

        public WheelSuspension(float stiffnessConstant, float dampingConstant, Vector3 localDirection, float restLength, Vector3 localAttachmentPoint)
        {
            this.StiffnessConstant = stiffnessConstant;
            this.DampingConstant = dampingConstant;
            this.LocalDirection = Vector3.Normalize(localDirection);
            this.RestLength = restLength;
            this.LocalAttachmentPoint = localAttachmentPoint;
        }

        public float CurrentLength { get; internal set; }
    }

    /// <summary>Friction coefficients against the wheel's load, each bounded by the wheel's grip.</summary>
    public class WheelBrake
    {
        public float BrakingFrictionCoefficient;
        public float RollingFrictionCoefficient;
        public bool IsBraking;

        public WheelBrake(float brakingFrictionCoefficient, float rollingFrictionCoefficient)
        {
            this.BrakingFrictionCoefficient = brakingFrictionCoefficient;
            this.RollingFrictionCoefficient = rollingFrictionCoefficient;
        }
    }

    public class WheelSlidingFriction
    {
        public float DynamicCoefficient;
        public float StaticCoefficient;

        public WheelSlidingFriction(float dynamicCoefficient, float staticCoefficient)
        {
            this.DynamicCoefficient = dynamicCoefficient;
            this.StaticCoefficient = staticCoefficient;
        }

        /// <summary>False while the wheel slides sideways (the grip could not hold it).</summary>
        public bool HasTraction { get; internal set; }
    }

    public class Wheel
    {
        public Wheel(RaycastWheelShape shape, WheelSuspension suspension, WheelBrake brake, WheelSlidingFriction slidingFriction)
        {
            this.Shape = shape;
            this.Suspension = suspension;
            this.Brake = brake;
            this.SlidingFriction = slidingFriction;
            this.Suspension.CurrentLength = suspension.RestLength;
        }

        public RaycastWheelShape Shape { get; }
        public WheelSuspension Suspension { get; }
        public WheelBrake Brake { get; }
        public WheelSlidingFriction SlidingFriction { get; }
        public Vehicle Vehicle { get; internal set; }
        public bool HasSupport { get; internal set; }
        public Vector3 SupportLocation { get; private set; }
        public Vector3 SupportNormal { get; private set; }

        private Vector3 forward, side;
        internal float sideImpulse, sideLimit;
        private float rollImpulse, rollLimit;

        /// <summary>Casts the ray, places the wheel and applies the spring; sets up the friction.</summary>
        internal void UpdateSuspension(float dt)
        {
            var body = this.Vehicle.Body;
            var world = body.WorldTransform;
            var attachment = Vector3.Transform(this.Suspension.LocalAttachmentPoint, world);
            var down = Vector3.Normalize(Vector3.TransformNormal(this.Suspension.LocalDirection, world));
            float reach = this.Suspension.RestLength + this.Shape.Radius;
            this.HasSupport = this.Vehicle.Space.World.DynamicTree.RayCast(Jx.ToJitter(attachment), Jx.ToJitter(down * reach), 1f,
                proxy => !(proxy is RigidBodyShape shape && shape.RigidBody.Tag == body.CollisionInformation), null, out _, out JVector hitNormal, out float fraction);
            this.Suspension.CurrentLength = this.HasSupport ? Math.Max(fraction * reach - this.Shape.Radius, 0) : this.Suspension.RestLength;
            var steering = Quaternion.CreateFromAxisAngle(-this.Suspension.LocalDirection, this.Shape.SteeringAngle);
            this.Shape.WorldTransform = this.Shape.LocalGraphicTransform * Matrix.CreateFromQuaternion(steering)
                * Matrix.CreateTranslation(this.Suspension.LocalAttachmentPoint + this.Suspension.LocalDirection * this.Suspension.CurrentLength) * world;
            this.sideImpulse = this.rollImpulse = this.sideLimit = this.rollLimit = 0;
            if (!this.HasSupport)
                return;

            var normal = Jx.ToXna(hitNormal);
            if (Vector3.Dot(normal, down) > 0)
                normal = -normal;
            var contact = attachment + down * fraction * reach;
            this.SupportLocation = contact;
            this.SupportNormal = normal;

            // Spring and damper along the ground normal; the ground only pushes.
            float closingSpeed = -Vector3.Dot(body.GetPointVelocity(contact), normal);
            float support = Math.Max(this.Suspension.StiffnessConstant * (this.Suspension.RestLength - this.Suspension.CurrentLength)
                + this.Suspension.DampingConstant * closingSpeed, 0);
            body.ApplyImpulse(contact, normal * support * dt);

            // Sideways the grip holds up to the static coefficient, or to the dynamic one once sliding;
            // along the heading the wheel rolls against its resistance, or brakes, within the grip.
            this.forward = Vector3.TransformNormal(Vector3.Transform(Vector3.Forward, steering), world);
            this.forward = Vector3.Normalize(this.forward - normal * Vector3.Dot(this.forward, normal));
            this.side = Vector3.Cross(this.forward, normal);
            float grip = this.SlidingFriction.HasTraction ? this.SlidingFriction.StaticCoefficient : this.SlidingFriction.DynamicCoefficient;
            this.sideLimit = grip * support * dt;
            this.rollLimit = Math.Min(this.Brake.IsBraking ? this.Brake.BrakingFrictionCoefficient : this.Brake.RollingFrictionCoefficient,
                this.SlidingFriction.DynamicCoefficient) * support * dt;
        }

        /// <summary>
        /// One pass: the impulses that stop the contact's motion sideways and along the heading,
        /// with the totals of this step kept within their limits.
        /// </summary>
        internal void SolveFriction()
        {
            if (!this.HasSupport)
                return;
            this.sideImpulse = this.Solve(this.side, this.sideImpulse, this.sideLimit);
            this.rollImpulse = this.Solve(this.forward, this.rollImpulse, this.rollLimit);
        }

        private float Solve(Vector3 axis, float total, float limit)
        {
            var body = this.Vehicle.Body;
            float wanted = -Vector3.Dot(body.GetPointVelocity(this.SupportLocation), axis) * body.GetEffectiveMass(this.SupportLocation, axis);
            float newTotal = Math.Clamp(total + wanted, -limit, limit);
            body.ApplyImpulse(this.SupportLocation, axis * (newTotal - total));
            return newTotal;
        }
    }
}
