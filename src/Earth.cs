// Stand-in for the terrain renderer (the earth, the sky and the aircraft models), which is not part
// of the project: a plain scene drawn with MonoGame's BasicEffect, enough to see the ground, the
// horizon and the aircraft's attitude and motion from each camera. A sky that fades from the zenith
// to the horizon; level ground checkered at three scales around the eye, so that motion shows low
// and high; the runway the flight starts on; the aircraft as boxes (its bodies, its wing sections
// and its wheels) posed by its physics body. The light and the haze are the core's ShadingData and
// FogQuality. Nothing is drawn without a graphics device (a flight run headless).
using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class Earth : IDisposable
    {
        const float RunwayLength = 3000, RunwayWidth = 45;
        const int GroundTiles = 40;

        readonly VertexPositionColor[] runway;
        readonly VertexPositionColor[] ground = new VertexPositionColor[GroundTiles * GroundTiles * 6];
        readonly VertexPositionColor[] sky = new VertexPositionColor[SkySegments * 4 * 6];
        readonly VertexPositionNormalTexture[] box = CreateBox();
        BasicEffect colorEffect, litEffect;

        /// <summary>
        /// The runway starts 200 m behind the world's origin, where the flight starts, and runs
        /// along the heading (degrees from north).
        /// </summary>
        public Earth(float runwayHeading)
        {
            float angle = MathHelper.ToRadians(runwayHeading);
            var along = new Vector3((float)Math.Sin(angle), 0, -(float)Math.Cos(angle));
            var across = new Vector3(-along.Z, 0, along.X);
            var quads = new List<VertexPositionColor>();
            Action<float, float, float, float, Color> strip = (start, length, offset, width, color) =>
                AddQuad(quads, along * start + across * (offset - width / 2), along * length, across * width, color);
            strip(-200, RunwayLength, 0, RunwayWidth, new Color(70, 70, 74));
            for (float s = -150; s < RunwayLength - 300; s += 50)
                strip(s, 30, 0, 0.9f, Color.White);
            for (int i = 0; i < 8; i++)
            {
                float offset = (i < 4 ? -1 : 1) * (4 + (i % 4) * 4.5f);
                strip(-190, 30, offset, 1.8f, Color.White);
                strip(RunwayLength - 240, 30, offset, 1.8f, Color.White);
            }
            runway = quads.ToArray();
            string name = ((int)Math.Round(runwayHeading / 10) + 35) % 36 + 1 + "", other = ((int)Math.Round(runwayHeading / 10) + 17) % 36 + 1 + "";
            Runway = new Runway(0, null, name + "/" + other)
            {
                Ends = new[]
                {
                    new RunwayEndDefinition { Name = name, Threshold = along * -200, Heading = runwayHeading, Length = RunwayLength, Width = RunwayWidth },
                    new RunwayEndDefinition { Name = other, Threshold = along * (RunwayLength - 200), Heading = (runwayHeading + 180) % 360, Length = RunwayLength, Width = RunwayWidth },
                },
            };
        }

        /// <summary>
        /// The runway the flight starts on.
        /// </summary>
        public Runway Runway { get; private set; }

        /// <summary>
        /// Two triangles, facing up, over the parallelogram at corner with sides a and b.
        /// </summary>
        static void AddQuad(List<VertexPositionColor> quads, Vector3 corner, Vector3 a, Vector3 b, Color color)
        {
            var v = new[] { corner, corner + a, corner + a + b, corner + b };
            foreach (int i in new[] { 0, 1, 2, 0, 2, 3 })
                quads.Add(new VertexPositionColor(v[i], color));
        }

        static GraphicsDevice Device
        {
            get
            {
                var game = InfiniteRunwayGame.Instance;
                return game == null || game.GraphicsDevice == null || game.GraphicsDevice.IsDisposed ? null : game.GraphicsDevice;
            }
        }

        /// <summary>
        /// The sky and the ground (level at elevation) as the camera sees them. They lie behind
        /// everything: drawn without depth, the farthest first.
        /// </summary>
        public void Render(CameraBase camera, ShadingData shading, Fog fog, float elevation)
        {
            var device = Device;
            if (device == null)
                return;
            if (colorEffect == null)
            {
                colorEffect = new BasicEffect(device) { VertexColorEnabled = true };
                litEffect = new BasicEffect(device) { LightingEnabled = true };
            }
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.None;
            device.RasterizerState = RasterizerState.CullNone;
            colorEffect.View = camera.View;
            colorEffect.Projection = camera.Projection;

            // In haze the sky turns to the colour of the haze.
            float haze = MathHelper.Clamp(1 - fog.End / 20000, 0, 1);
            var horizon = Color.Lerp(shading.HorizonColor, new Color(fog.Color), haze);
            var zenith = Color.Lerp(shading.ZenithColor, horizon, haze);
            BuildSky(horizon, zenith);
            colorEffect.FogEnabled = false;
            colorEffect.World = Matrix.CreateTranslation(camera.Position);
            Draw(device, colorEffect, sky, sky.Length);

            colorEffect.FogEnabled = true;
            colorEffect.FogStart = fog.Start;
            colorEffect.FogEnd = fog.End;
            colorEffect.FogColor = fog.Color;
            colorEffect.World = Matrix.CreateTranslation(0, elevation, 0);
            colorEffect.DiffuseColor = new Vector3(shading.GroundLight);
            for (float size = 2500; size >= 25; size /= 10)
            {
                BuildGround(camera.Position, size, size == 25 ? 0 : size == 250 ? 1 : 2);
                Draw(device, colorEffect, ground, ground.Length);
            }
            Draw(device, colorEffect, runway, runway.Length);
            colorEffect.DiffuseColor = Vector3.One;
        }

        static void Draw<T>(GraphicsDevice device, BasicEffect effect, T[] vertices, int count) where T : struct, IVertexType
        {
            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, count / 3);
            }
        }

        static readonly Color[][] GroundColors =
        {
            new[] { new Color(88, 128, 70), new Color(78, 116, 62) },
            new[] { new Color(92, 126, 74), new Color(80, 112, 64) },
            new[] { new Color(98, 130, 78), new Color(86, 116, 68) },
        };

        /// <summary>
        /// GroundTiles by GroundTiles squares of the size around the eye, checkered as they lie
        /// in the world, so that they stay put as the eye moves.
        /// </summary>
        void BuildGround(Vector3 eye, float size, int shade)
        {
            float x0 = (float)Math.Floor(eye.X / (2 * size)) * 2 * size - GroundTiles / 2 * size;
            float z0 = (float)Math.Floor(eye.Z / (2 * size)) * 2 * size - GroundTiles / 2 * size;
            int n = 0;
            for (int i = 0; i < GroundTiles; i++)
                for (int j = 0; j < GroundTiles; j++)
                {
                    var color = GroundColors[shade][(i + j) % 2];
                    float x = x0 + i * size, z = z0 + j * size;
                    var corners = new[] { new Vector3(x, 0, z), new Vector3(x + size, 0, z), new Vector3(x + size, 0, z + size), new Vector3(x, 0, z + size) };
                    foreach (int k in new[] { 0, 1, 2, 0, 2, 3 })
                        ground[n++] = new VertexPositionColor(corners[k], color);
                }
        }

        const int SkySegments = 32;
        static readonly float[] SkyElevations = { -90, 0, 6, 25, 90 };
        static readonly float[] SkyBlend = { 0, 0, 0.35f, 0.8f, 1 };

        /// <summary>
        /// A dome round the eye, the horizon's colour up to the horizon (and below it, where the
        /// ground ends) and the zenith's above.
        /// </summary>
        void BuildSky(Color horizon, Color zenith)
        {
            int n = 0;
            for (int ring = 0; ring < SkyElevations.Length - 1; ring++)
                for (int segment = 0; segment < SkySegments; segment++)
                {
                    var corners = new[] { SkyPoint(ring, segment), SkyPoint(ring, segment + 1), SkyPoint(ring + 1, segment + 1), SkyPoint(ring + 1, segment) };
                    var colors = new[] { ring, ring, ring + 1, ring + 1 };
                    foreach (int k in new[] { 0, 1, 2, 0, 2, 3 })
                        sky[n++] = new VertexPositionColor(corners[k], Color.Lerp(horizon, zenith, SkyBlend[colors[k]]));
                }
        }

        static Vector3 SkyPoint(int ring, int segment)
        {
            const float Radius = 10000;
            double elevation = MathHelper.ToRadians(SkyElevations[ring]), azimuth = segment * MathHelper.TwoPi / SkySegments;
            return new Vector3((float)(Math.Cos(elevation) * Math.Sin(azimuth)), (float)Math.Sin(elevation), (float)(Math.Cos(elevation) * Math.Cos(azimuth))) * Radius;
        }

        /// <summary>
        /// The aircraft as boxes lit by the sun: its bodies along it (its structure's weight
        /// points longer than wide), its wing sections, and its wheels while the gear is down.
        /// </summary>
        public void RenderAircraft(UserAircraft aircraft, CameraBase camera, ShadingData shading, Fog fog)
        {
            var device = Device;
            if (!BeginLit(device, camera, shading, fog))
                return;

            var transform = aircraft.Physics.Transform;
            var configuration = aircraft.Configuration;
            foreach (var point in configuration.WeightPointDefinitions)
                if (point.WeightPointType == WeightPointType.Structure && point.Dimensions.Z >= point.Dimensions.X)
                    DrawBox(device, Matrix.CreateScale(point.Dimensions) * Matrix.CreateTranslation(point.LocalPosition) * transform, new Color(236, 236, 232));
            foreach (var wing in aircraft.Wings)
                foreach (var section in wing.Sections)
                {
                    var part = section.ParentPartDefinition;
                    float span = (float)((part.End - part.Start) * wing.WingDefinition.Span / Math.Max(1, part.InnerSectionCount));
                    float chord = (float)part.Chord;
                    var size = new Vector3(span, Math.Max(0.1f, chord * 0.12f), chord);
                    var color = section.ControlSurfaceType == eSections.None ? new Color(210, 212, 216) : new Color(180, 184, 192);
                    // An animated part turns about its span: a control surface up to 25 degrees
                    // either way, flaps down to 40; a spoiler on it rises up to 50.
                    string node = wing.WingDefinition.Name + "/" + part.Name;
                    float turn = Travel(aircraft, node) * (section.ControlSurfaceType == eSections.Flaps ? 40 : section.InverseControls ? -25 : 25);
                    var place = section.LocalMatrix * Matrix.CreateTranslation(section.Position) * transform;
                    DrawBox(device, Matrix.CreateScale(size) * Matrix.CreateRotationX(MathHelper.ToRadians(-turn)) * place, color);
                    float spoiler = Travel(aircraft, node + "/Spoiler");
                    if (spoiler > 0)
                        DrawBox(device, Matrix.CreateScale(span, 0.05f, chord * 0.4f) * Matrix.CreateRotationX(MathHelper.ToRadians(spoiler * 50)) * Matrix.CreateTranslation(0, size.Y, -chord * 0.2f) * place, color);
                }
            // The gear folds away as it travels up; reversers open behind the engines.
            foreach (var wheel in configuration.WheelDefinitions)
            {
                float down = aircraft.Animations.Exists(a => Array.IndexOf(a.Definition.Nodes, wheel.Name) >= 0) ? Travel(aircraft, wheel.Name) : aircraft.GearState != GearState.Up ? 1 : 0;
                if (down > 0)
                    DrawBox(device, Matrix.CreateScale(wheel.Radius * 0.8f, wheel.Radius * 2 * down, wheel.Radius * 2 * down) * Matrix.CreateTranslation(wheel.Position) * transform, new Color(40, 40, 40));
            }
            foreach (var engine in configuration.EngineDefinitions ?? new EngineDefinition[0])
            {
                float open = engine.Nodes == null || engine.Nodes.Length == 0 ? 0 : Travel(aircraft, engine.Nodes[0]);
                if (open > 0)
                    DrawBox(device, Matrix.CreateScale(2.5f * open, 0.3f, 0.6f) * Matrix.CreateTranslation(engine.Position + new Vector3(0, 0, 2)) * transform, new Color(120, 120, 125));
            }
            // Each lit light glows at its place, as bright as it shines.
            foreach (var light in aircraft.Systems.Lights)
                if (light.Intensity > 0)
                {
                    litEffect.EmissiveColor = light.Color.ToVector3() * light.Intensity;
                    DrawBox(device, Matrix.CreateScale(0.4f * configuration.LightsScale) * Matrix.CreateTranslation(light.Position) * transform, Color.Black);
                }
            litEffect.EmissiveColor = Vector3.Zero;
        }

        /// <summary>
        /// The other aircraft of a live session, each at its place and attitude: a body and a wing.
        /// </summary>
        public void RenderTraffic(IEnumerable<Matrix> aircraft, CameraBase camera, ShadingData shading, Fog fog)
        {
            var device = Device;
            if (!BeginLit(device, camera, shading, fog))
                return;
            foreach (Matrix transform in aircraft)
            {
                DrawBox(device, Matrix.CreateScale(3, 3, 30) * transform, new Color(236, 236, 232));
                DrawBox(device, Matrix.CreateScale(30, 0.4f, 4) * transform, new Color(210, 212, 216));
            }
        }

        /// <summary>
        /// Sets the lit effect for the camera, the sun and the fog; false without a device to draw on.
        /// </summary>
        bool BeginLit(GraphicsDevice device, CameraBase camera, ShadingData shading, Fog fog)
        {
            if (device == null || litEffect == null)
                return false;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            litEffect.View = camera.View;
            litEffect.Projection = camera.Projection;
            litEffect.AmbientLightColor = shading.AmbientColor;
            litEffect.DirectionalLight0.Enabled = true;
            litEffect.DirectionalLight0.Direction = shading.LightDirection;
            litEffect.DirectionalLight0.DiffuseColor = shading.DiffuseColor;
            litEffect.FogEnabled = true;
            litEffect.FogStart = fog.Start;
            litEffect.FogEnd = fog.End;
            litEffect.FogColor = fog.Color;
            return true;
        }

        /// <summary>
        /// How far the animation that moves a part (named as its node) has gone, 0 without one.
        /// </summary>
        static float Travel(UserAircraft aircraft, string node)
        {
            var animation = aircraft.Animations.Find(a => Array.IndexOf(a.Definition.Nodes, node) >= 0);
            return animation == null ? 0 : animation.Animation.Value;
        }

        /// <summary>
        /// A see-through box in one colour, such as the box a formation flies in.
        /// </summary>
        public void RenderBox(Matrix world, Color color, CameraBase camera)
        {
            if (Device == null || litEffect == null)
                return;
            litEffect.View = camera.View;
            litEffect.Projection = camera.Projection;
            litEffect.Alpha = 0.35f;
            Device.BlendState = BlendState.AlphaBlend;
            Device.RasterizerState = RasterizerState.CullNone;
            DrawBox(Device, world, color);
            litEffect.Alpha = 1;
            Device.BlendState = BlendState.Opaque;
        }

        void DrawBox(GraphicsDevice device, Matrix world, Color color)
        {
            litEffect.World = world;
            litEffect.DiffuseColor = color.ToVector3();
            Draw(device, litEffect, box, box.Length);
        }

        /// <summary>
        /// A unit cube round the origin, its faces wound clockwise seen from outside.
        /// </summary>
        static VertexPositionNormalTexture[] CreateBox()
        {
            var faces = new[]
            {
                new[] { Vector3.UnitX, Vector3.UnitY, Vector3.UnitZ }, new[] { -Vector3.UnitX, Vector3.UnitZ, Vector3.UnitY },
                new[] { Vector3.UnitY, Vector3.UnitZ, Vector3.UnitX }, new[] { -Vector3.UnitY, Vector3.UnitX, Vector3.UnitZ },
                new[] { Vector3.UnitZ, Vector3.UnitX, Vector3.UnitY }, new[] { -Vector3.UnitZ, Vector3.UnitY, Vector3.UnitX },
            };
            var vertices = new List<VertexPositionNormalTexture>();
            foreach (var face in faces)
            {
                Vector3 normal = face[0], u = face[1] / 2, v = face[2] / 2, centre = normal / 2;
                var corners = new[] { centre - u - v, centre + u - v, centre + u + v, centre - u + v };
                foreach (int k in new[] { 0, 2, 1, 0, 3, 2 })
                    vertices.Add(new VertexPositionNormalTexture(corners[k], normal, Vector2.Zero));
            }
            return vertices.ToArray();
        }

        public void Dispose()
        {
            if (colorEffect != null)
                colorEffect.Dispose();
            if (litEffect != null)
                litEffect.Dispose();
            colorEffect = litEffect = null;
        }
    }
}
