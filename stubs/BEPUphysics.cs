// Stand-in for the BEPUphysics v1 library (no registry serves it): the Space, entities, compound
// bodies, terrain and collision reports that the project's physics layer (src/Alvatec/Physics/BEPU)
// calls. The rigid-body work (integration, gravity, box-against-terrain contacts, ray casts) is handed
// on to NuGet Jitter2: a Space owns a Jitter2 World. Y is up, as in XNA.
using System;
using System.Collections.Generic;
using Jitter2;
using Jitter2.Collision.Shapes;
using Jitter2.Dynamics;
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.CompoundShapes;
using BEPUphysics.CollisionTests;
using BEPUphysics.Entities;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.PositionUpdating;

namespace BEPUphysics
{
    /// <summary>Anything a Space holds: entities, terrains, vehicles.</summary>
    public interface ISpaceObject
    {
        Space Space { get; set; }
    }

    public class ForceUpdater
    {
        private readonly World world;

        internal ForceUpdater(World world)
        {
            this.world = world;
        }

        public Vector3 Gravity
        {
            get { return Jx.ToXna(this.world.Gravity); }
            set { this.world.Gravity = Jx.ToJitter(value); }
        }
    }

    public class TimeStepSettings
    {
        public float TimeStepDuration = 1f / 60f;
        public int MaximumTimeStepsPerFrame = 6;
    }

    /// <summary>
    /// The simulation: Update(dt) runs whole fixed steps of TimeStepDuration and carries the rest of
    /// dt to the next call. Each step runs the vehicles, then the Jitter2 world, then the collision
    /// events found during the step.
    /// </summary>
    public class Space
    {
        internal readonly World World = new World();
        internal readonly List<Action> PendingEvents = new List<Action>();
        private readonly List<ISpaceObject> objects = new List<ISpaceObject>();
        private float accumulatedTime;

        public Space()
        {
            this.World.AllowDeactivation = false;
            this.ForceUpdater = new ForceUpdater(this.World);
        }

        public ForceUpdater ForceUpdater { get; }

        public TimeStepSettings TimeStepSettings { get; } = new TimeStepSettings();

        /// <summary>
        /// BEPU's Space.Add throws ArgumentException for an object that already belongs to a Space.
        /// This stub appends it to the list again and sets its Space to this one.
        /// </summary>
        public void Add(ISpaceObject spaceObject)
        {
            this.objects.Add(spaceObject);
            spaceObject.Space = this;
        }

        /// <summary>
        /// BEPU throws ArgumentException when the object does not belong to this Space. This stub
        /// just returns.
        /// </summary>
        public void Remove(ISpaceObject spaceObject)
        {
            if (this.objects.Remove(spaceObject))
                spaceObject.Space = null;
        }

        public void Update(float dt)
        {
            float step = this.TimeStepSettings.TimeStepDuration;
            // BEPU's Update(dt) keeps the time that did not fit in the allowed steps for later
            // calls. This stub keeps at most one step of it.
            this.accumulatedTime += dt;
            for (int i = 0; i < this.TimeStepSettings.MaximumTimeStepsPerFrame && this.accumulatedTime >= step; i++)
            {
                this.Update();
                this.accumulatedTime -= step;
            }
            // Time that did not fit in the allowed steps is dropped, so a slow frame slows the simulation.
            this.accumulatedTime = Math.Min(this.accumulatedTime, step);
        }

        /// <summary>One fixed step.</summary>
        public void Update()
        {
            float step = this.TimeStepSettings.TimeStepDuration;
            foreach (var spaceObject in this.objects.ToArray())
                (spaceObject as Vehicle.Vehicle)?.Update(step);
            this.World.Step(step, false);
            var events = this.PendingEvents.ToArray();
            this.PendingEvents.Clear();
            foreach (var raise in events)
                raise();
        }
    }

    internal static class Jx
    {
        public static JVector ToJitter(Vector3 v) => new JVector(v.X, v.Y, v.Z);
        public static Vector3 ToXna(JVector v) => new Vector3(v.X, v.Y, v.Z);
        public static JQuaternion ToJitter(Quaternion q) => new JQuaternion(q.X, q.Y, q.Z, q.W);
        public static Quaternion ToXna(JQuaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }
}

namespace BEPUphysics.PositionUpdating
{
    /// <summary>Continuous turns on Jitter2's swept (CCD) contacts, so a fast body does not tunnel.</summary>
    public enum PositionUpdateMode
    {
        Discrete,
        Passive,
        Continuous
    }
}

namespace BEPUphysics.MathExtensions
{
    public struct AffineTransform
    {
        public Matrix LinearTransform;
        public Vector3 Translation;

        public AffineTransform(Vector3 scaling, Quaternion orientation, Vector3 translation)
        {
            this.LinearTransform = Matrix.CreateScale(scaling) * Matrix.CreateFromQuaternion(orientation);
            this.Translation = translation;
        }

        public static Vector3 Transform(Vector3 position, AffineTransform transform)
        {
            return Vector3.TransformNormal(position, transform.LinearTransform) + transform.Translation;
        }
    }
}

namespace BEPUphysics.CollisionShapes
{
    public abstract class EntityShape
    {
        /// <summary>Inertia tensor about the shape's centre for the given mass.</summary>
        internal abstract Matrix GetInertia(float mass);

        internal abstract RigidBodyShape CreateJitterShape();
    }
}

namespace BEPUphysics.CollisionShapes.ConvexShapes
{
    public class BoxShape : EntityShape
    {
        public BoxShape(float width, float height, float length)
        {
            this.Width = width;
            this.Height = height;
            this.Length = length;
        }

        public float Width { get; }
        public float Height { get; }
        public float Length { get; }

        internal override Matrix GetInertia(float mass)
        {
            float w2 = this.Width * this.Width, h2 = this.Height * this.Height, l2 = this.Length * this.Length;
            var inertia = Matrix.CreateScale(mass / 12 * (h2 + l2), mass / 12 * (w2 + l2), mass / 12 * (w2 + h2));
            inertia.M44 = 0;
            return inertia;
        }

        /// <summary>A box with no extent is a point mass: it weighs but does not collide.</summary>
        internal override RigidBodyShape CreateJitterShape()
        {
            return this.Width > 0 && this.Height > 0 && this.Length > 0 ? new Jitter2.Collision.Shapes.BoxShape(this.Width, this.Height, this.Length) : null;
        }
    }
}

namespace BEPUphysics.CollisionShapes.CompoundShapes
{
    public class CompoundShapeEntry
    {
        public EntityShape Shape;
        public Vector3 LocalPosition;
        public float Weight;

        public CompoundShapeEntry(EntityShape shape, Vector3 localPosition, float weight)
        {
            this.Shape = shape;
            this.LocalPosition = localPosition;
            this.Weight = weight;
        }
    }
}

namespace BEPUphysics.CollisionTests
{
    public class Contact
    {
        public Vector3 Position;
        public Vector3 Normal;
    }
}

namespace BEPUphysics.NarrowPhaseSystems.Pairs
{
    /// <summary>
    /// Only Contact and RelativeVelocity exist here. BEPU's ContactInformation also carries the
    /// pair and the normal and friction impulses.
    /// </summary>
    public struct ContactInformation
    {
        public Contact Contact;
        /// <summary>Velocity of the reporting entity at the contact less that of the other side.</summary>
        public Vector3 RelativeVelocity;
    }

    public class CollidablePairHandler
    {
        public List<ContactInformation> Contacts { get; } = new List<ContactInformation>();
    }
}

namespace BEPUphysics.Collidables
{
    public abstract class Collidable
    {
        public object Tag { get; set; }
    }

    /// <summary>
    /// A static height field: heights[x, z] placed by worldTransform (sample spacing as scaling, the
    /// corner as translation). It becomes a Jitter2 triangle mesh when added to a Space.
    /// </summary>
    public class Terrain : Collidable, ISpaceObject
    {
        private readonly TriangleMesh mesh;
        private RigidBody body;
        private Space space;

        public Terrain(float[,] heights, AffineTransform worldTransform)
        {
            int countX = heights.GetLength(0), countZ = heights.GetLength(1);
            var vertices = new JVector[countX * countZ];
            for (int x = 0; x < countX; x++)
                for (int z = 0; z < countZ; z++)
                    vertices[x * countZ + z] = Jx.ToJitter(AffineTransform.Transform(new Vector3(x, heights[x, z], z), worldTransform));
            var indices = new List<int>();
            for (int x = 0; x < countX - 1; x++)
                for (int z = 0; z < countZ - 1; z++)
                {
                    int a = x * countZ + z, b = a + 1, c = a + countZ, d = c + 1;
                    indices.AddRange(new[] { a, b, c, c, b, d });
                }
            this.mesh = new TriangleMesh(vertices, indices.ToArray(), true);
            this.WorldTransform = worldTransform;
        }

        public AffineTransform WorldTransform { get; }

        public Space Space
        {
            get { return this.space; }
            set
            {
                if (this.body != null)
                    this.space.World.Remove(this.body);
                this.body = null;
                this.space = value;
                if (value == null)
                    return;
                this.body = value.World.CreateRigidBody();
                this.body.AddShapes(TriangleShape.CreateAllShapes(this.mesh), MassInertiaUpdateMode.Preserve);
                this.body.MotionType = MotionType.Static;
                this.body.Tag = this;
            }
        }
    }
}

namespace BEPUphysics.Collidables.MobileCollidables
{
    public class EntityCollidable : Collidable
    {
        /// <summary>Jitter2 reports each pair of shapes; BEPU reports each pair of collidables once.</summary>
        private readonly Dictionary<Collidable, int> touching = new Dictionary<Collidable, int>();

        internal EntityCollidable(Entity entity)
        {
            this.Entity = entity;
        }

        public Entity Entity { get; }

        /// <summary>Raised after the step in which this entity begins to touch another collidable.</summary>
        public event Action<EntityCollidable, Collidable, CollidablePairHandler> InitialCollisionDetected;

        internal void OnBeginCollide(Arbiter arbiter)
        {
            var other = (arbiter.Body1.Tag == this ? arbiter.Body2 : arbiter.Body1).Tag as Collidable;
            this.touching.TryGetValue(other, out int shapePairs);
            this.touching[other] = shapePairs + 1;
            if (shapePairs > 0)
                return;
            // These Contacts are filled once, from the first touching shape pair, and are never
            // updated. In BEPU, a pair handler's Contacts follow the pair's current contacts for
            // as long as the pair lasts.
            var pair = new CollidablePairHandler();
            ref ContactData data = ref arbiter.Handle.Data;
            var contacts = new[] { data.Contact0, data.Contact1, data.Contact2, data.Contact3 };
            for (int i = 0; i < 4; i++)
            {
                if ((data.UsageMask & (1u << i)) == 0)
                    continue;
                var position = Jx.ToXna(arbiter.Body1.Position + contacts[i].RelativePosition1);
                var otherVelocity = (other as EntityCollidable)?.Entity.GetPointVelocity(position) ?? Vector3.Zero;
                pair.Contacts.Add(new ContactInformation
                {
                    Contact = new Contact { Position = position, Normal = Jx.ToXna(contacts[i].Normal) },
                    RelativeVelocity = this.Entity.GetPointVelocity(position) - otherVelocity
                });
            }
            this.Entity.Space.PendingEvents.Add(() => this.InitialCollisionDetected?.Invoke(this, other, pair));
        }

        internal void OnEndCollide(Arbiter arbiter)
        {
            var other = (arbiter.Body1.Tag == this ? arbiter.Body2 : arbiter.Body1).Tag as Collidable;
            if (this.touching.TryGetValue(other, out int shapePairs))
                this.touching[other] = shapePairs - 1;
        }

        internal void ClearContacts()
        {
            this.touching.Clear();
        }
    }
}

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A rigid body. Its state lives in a Jitter2 body while it is in a Space, and in this object
    /// otherwise. Impulses change the velocities at once, with the body's own mass and inertia.
    /// </summary>
    public class Entity : ISpaceObject
    {
        protected readonly List<CompoundShapeEntry> shapes = new List<CompoundShapeEntry>();
        protected float mass;
        protected Matrix localInertia;
        private RigidBody body;
        private Space space;
        private Vector3 position, linearVelocity, angularVelocity;
        private Quaternion orientation = Quaternion.Identity;
        private float linearDamping = 0.03f, angularDamping = 0.15f;

        public Entity()
        {
            this.CollisionInformation = new EntityCollidable(this);
        }

        public EntityCollidable CollisionInformation { get; }

        /// <summary>
        /// Mass has no setter here, while BEPU's Entity.Mass can be set.
        /// </summary>
        public float Mass => this.mass;

        public object Tag { get; set; }

        public PositionUpdateMode PositionUpdateMode { get; set; }

        /// <summary>Fraction of the linear velocity lost per second.</summary>
        public float LinearDamping
        {
            get { return this.linearDamping; }
            set { this.linearDamping = value; this.ApplyDamping(); }
        }

        /// <summary>Fraction of the angular velocity lost per second.</summary>
        public float AngularDamping
        {
            get { return this.angularDamping; }
            set { this.angularDamping = value; this.ApplyDamping(); }
        }

        public Vector3 Position
        {
            get { return this.body != null ? Jx.ToXna(this.body.Position) : this.position; }
            set { this.position = value; if (this.body != null) this.body.Position = Jx.ToJitter(value); }
        }

        public Quaternion Orientation
        {
            get { return this.body != null ? Jx.ToXna(this.body.Orientation) : this.orientation; }
            set { this.orientation = value; if (this.body != null) this.body.Orientation = Jx.ToJitter(value); }
        }

        public Vector3 LinearVelocity
        {
            get { return this.body != null ? Jx.ToXna(this.body.Velocity) : this.linearVelocity; }
            set { this.linearVelocity = value; if (this.body != null) this.body.Velocity = Jx.ToJitter(value); }
        }

        public Vector3 AngularVelocity
        {
            get { return this.body != null ? Jx.ToXna(this.body.AngularVelocity) : this.angularVelocity; }
            set { this.angularVelocity = value; if (this.body != null) this.body.AngularVelocity = Jx.ToJitter(value); }
        }

        /// <summary>Rotation and position of the body's centre of mass.</summary>
        public Matrix WorldTransform
        {
            get { return Matrix.CreateFromQuaternion(this.Orientation) * Matrix.CreateTranslation(this.Position); }
            set
            {
                this.Orientation = Quaternion.Normalize(Quaternion.CreateFromRotationMatrix(value));
                this.Position = value.Translation;
            }
        }

        public void ApplyImpulse(Vector3 location, Vector3 impulse)
        {
            this.LinearVelocity += impulse / this.mass;
            this.ApplyAngularImpulse(Vector3.Cross(location - this.Position, impulse));
        }

        public void ApplyAngularImpulse(Vector3 impulse)
        {
            this.AngularVelocity += this.ApplyInverseInertia(impulse);
        }

        internal Vector3 GetPointVelocity(Vector3 location)
        {
            return this.LinearVelocity + Vector3.Cross(this.AngularVelocity, location - this.Position);
        }

        /// <summary>Mass that an impulse at location along direction meets.</summary>
        internal float GetEffectiveMass(Vector3 location, Vector3 direction)
        {
            var arm = Vector3.Cross(location - this.Position, direction);
            return 1f / (1f / this.mass + Vector3.Dot(arm, this.ApplyInverseInertia(arm)));
        }

        private Vector3 ApplyInverseInertia(Vector3 worldVector)
        {
            var inverse = Matrix.Invert(this.localInertia + new Matrix { M44 = 1 });
            var local = Vector3.Transform(worldVector, Quaternion.Conjugate(this.Orientation));
            return Vector3.Transform(Vector3.TransformNormal(local, inverse), this.Orientation);
        }

        private void ApplyDamping()
        {
            if (this.body != null)
                this.body.Damping = (Math.Clamp(this.linearDamping * this.space.TimeStepSettings.TimeStepDuration, 0, 1),
                    Math.Clamp(this.angularDamping * this.space.TimeStepSettings.TimeStepDuration, 0, 1));
        }

        public Space Space
        {
            get { return this.space; }
            set
            {
                if (this.body != null)
                {
                    this.position = this.Position;
                    this.orientation = this.Orientation;
                    this.linearVelocity = this.LinearVelocity;
                    this.angularVelocity = this.AngularVelocity;
                    this.space.World.Remove(this.body);
                }
                this.body = null;
                this.space = value;
                this.CollisionInformation.ClearContacts();
                if (value == null)
                    return;
                var created = value.World.CreateRigidBody();
                foreach (var entry in this.shapes)
                {
                    var shape = entry.Shape.CreateJitterShape();
                    if (shape != null)
                        created.AddShape(new TransformedShape(shape, Jx.ToJitter(entry.LocalPosition)), MassInertiaUpdateMode.Preserve);
                }
                var i = this.localInertia;
                created.SetMassInertia(new JSymmetricMatrix(i.M11, i.M12, i.M13, i.M22, i.M23, i.M33), this.mass);
                created.EnableCcd = this.PositionUpdateMode == PositionUpdateMode.Continuous;
                created.Tag = this.CollisionInformation;
                created.BeginCollide += this.CollisionInformation.OnBeginCollide;
                created.EndCollide += this.CollisionInformation.OnEndCollide;
                this.body = created;
                this.Position = this.position;
                this.Orientation = this.orientation;
                this.LinearVelocity = this.linearVelocity;
                this.AngularVelocity = this.angularVelocity;
                this.ApplyDamping();
            }
        }
    }
}

namespace BEPUphysics.Entities.Prefabs
{
    /// <summary>
    /// One rigid body made of weighted shapes. Like BEPU, it sits at its centre of mass: Position
    /// starts at the weighted mean of the entries, and the entries are kept relative to it.
    /// </summary>
    public class CompoundBody : Entity
    {
        public CompoundBody(IList<CompoundShapeEntry> bodies, float mass)
        {
            float totalWeight = 0;
            var center = Vector3.Zero;
            foreach (var entry in bodies)
            {
                totalWeight += entry.Weight;
                center += entry.LocalPosition * entry.Weight;
            }
            center /= totalWeight;
            this.mass = mass;
            foreach (var entry in bodies)
            {
                float share = mass * entry.Weight / totalWeight;
                var d = entry.LocalPosition - center;
                var parallelAxis = Matrix.CreateScale(d.LengthSquared()) - new Matrix(d.X * d.X, d.X * d.Y, d.X * d.Z, 0, d.Y * d.X, d.Y * d.Y, d.Y * d.Z, 0, d.Z * d.X, d.Z * d.Y, d.Z * d.Z, 0, 0, 0, 0, 0);
                parallelAxis.M44 = 0;
                this.localInertia += entry.Shape.GetInertia(share) + parallelAxis * share;
                this.shapes.Add(new CompoundShapeEntry(entry.Shape, d, entry.Weight));
            }
            this.Position = center;
        }
    }
}
