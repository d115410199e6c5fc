/*
 * Forms one data grid row per weight-point type. Name is the enum value's name, and TotalWeight
 * sums the group's masses and truncates to whole kg, e.g. 10.6 + 20.7 gives 31. WeightPoints must
 * be set before TotalWeight is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Physics;

namespace Alvatec.InfiniteRunway
{
	public class WeightGroupViewModel
	{
		private WeightPointType type;
		private List<WeightAndBalancePage.WeightViewModel> weightPoints;

		public string Name {
			get { return type.ToString (); }
		}

		public WeightPointType Type {
			set {
				type = value;
			}
		}

		public int TotalWeight {
			get { return (int)weightPoints.Sum (w => w.Mass); }
		}

		public List<WeightAndBalancePage.WeightViewModel> WeightPoints {
			set {
				weightPoints = value;
			}
		}

		public string MassStringShort {
			get { return string.Format ("{0:N0} kg", TotalWeight); }
		}
	}
}
