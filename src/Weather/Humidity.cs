/*
 * A relative humidity percentage; the Metar parser sets its Value from the temperature and dew
 * point.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Humidity : Percent
    {
        public Humidity()
        {
        }
    }
}
