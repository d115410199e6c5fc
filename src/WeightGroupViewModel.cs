using System;
using System.Collections.Generic;
using Alvatec.Physics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// A set of weight points of one WeightPointType, shown as one row with a total.
	/// </summary>
	public class WeightGroupViewModel
	{
		private WeightPointType type;
		private List<WeightAndBalancePage.WeightViewModel> weightPoints;

		public string Name {
			get;
		}

		public WeightPointType Type {
			set {
			}
		}

		/// <summary>
		/// Integer total of the group's weights for display.
		/// </summary>
		public int TotalWeight {
			get;
		}

		public List<WeightAndBalancePage.WeightViewModel> WeightPoints {
			set {
			}
		}

		public string MassStringShort {
			get;
		}
	}
}
