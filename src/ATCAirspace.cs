/*
 * Holds an airspace's airport and classification, which are set through write-only properties and
 * kept in private fields; nothing in the class reads them back.
 */
using Alvatec.InfiniteRunway;

namespace Alvatec.InfiniteRunway
{
	public class ATCAirspace
	{
		float floor;
		float ceiling;
		float radius;
		private AirportClassification _class;
		AirportDefinition airport;

		public Coordinate Location {set{}}

		public float Floor
		{
			set {}
		}

		public float Ceiling
		{
			set {}
		}

		public float Radius
		{
			set {}
		}

        public AirportDefinition Airport
        {
            set { airport = value; }
        }

		public AirportClassification Class
		{
			set { _class = value; }
		}
	}
}
