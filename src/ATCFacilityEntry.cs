/*
 * Holds one air traffic control facility's name, description text, frequency, airport, checked
 * flag and state in private fields that are only ever written, through set-only properties; the
 * state starts as Available, and the FrequencyID setter keeps nothing.
 */
using System;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway
{
	public class ATCFacilityEntry
    {
        string facilityName;
        string facilityInfo;
        Frequency frequency;
        AirportDefinition airport;

        bool isChecked;

        /// <summary>
        /// Stays Available until a caller sets another FacilityState through the property.
        /// </summary>
        FacilityState facilityState = FacilityState.Available;

        public string FacilityName
        {
            set
            { facilityName = value; }
        }

        public string FacilityInfo
        {
            set
            { facilityInfo = value; }
        }

        public Frequency Frequency
        {
            set
            { frequency = value; }
        }

        public AirportDefinition Airport
        {
            set
            { airport = value; }
        }

        public bool Checked
        {
            set
            { isChecked = value; }
        }

        public Guid FrequencyID
        {
            set
            {
            }
        }

        public FacilityState FacilityState
        {
            set { facilityState = value; }
        }
    }
}
