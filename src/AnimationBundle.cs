using System;

namespace Alvatec.Graphics
{
	/// <summary>
	/// One animation of a model: the nodes it moves and how far along it stands, from 0 (rest) to
	/// 1 (fully moved), travelling toward its target at its speed.
	/// </summary>
	public class AnimationBundle
	{
		public AnimationBundle(string[] nodes, float speed)
		{
			Nodes = nodes;
			Speed = speed;
		}

		public string[] Nodes { get; private set; }

		/// <summary>
		/// The share of the full travel covered each second.
		/// </summary>
		public float Speed { get; set; }

		public float Target { get; set; }

		public float Value { get; private set; }

		public void Update(float dt)
		{
			Value += Math.Max(-Speed * dt, Math.Min(Speed * dt, Target - Value));
		}
	}
}
