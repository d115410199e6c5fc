/*
 * Declares the NOTAM request and the records that come back from it. NotamsRequest names the user,
 * the client Version and a session, and NotamResponse holds an array of Notam records. Each Notam
 * carries text, a type and state, a time window, a location given by ICAO code, coordinates,
 * radius and boundaries, and optional floor, ceiling and minimum grade level. Text, title, author,
 * start time, ICAO, URL, type and pinned flag have public getters for callers to read.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using ModernHttpClient;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway
{
    [DataContract]
    public class NotamsRequest
    {
        [DataMember]
        public Guid UserID { private get; set; }

        /// <summary>
        /// System.Version holds the major, minor, build and revision parts.
        /// </summary>
        [DataMember]
        public Version Version {private get; set; }

        [DataMember]
        public Guid SessionID { private get; set; }
    }

    public class Notam
    {
        [DataMember]
        public string URL { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string State { private get; set; }

        [DataMember]
        public string SessionID { private get; set; }

        [DataMember]
        public int Radius { private get; set; }

        /// <summary>
        /// Nullable ints let null mean "no value" apart from zero; Floor and Ceiling do the same.
        /// </summary>
        [DataMember]
        public int? MinGradeLevel { private get; set; }

        [DataMember]
        public string ImageUrl { private get; set; }

        [DataMember]
        public string ShortMessage { get; set; }

        [DataMember]
        public bool Pinned { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public double Longitude { private get; set; }
        
        [DataMember]
        public double Latitude { private get; set; }
        
        [DataMember]
        public int Id { private get; set; }
        
        [DataMember]
        public string ICAO { get; set; }
        
        [DataMember]
        public int? Floor { private get; set; }
        
        /// <summary>
        /// StartTime and EndTime bound the period the notice covers.
        /// </summary>
        [DataMember]
        public DateTime EndTime { private get; set; }
        
        [DataMember]
        public int? Ceiling { private get; set; }
        
        [DataMember]
        public string Boundaries { private get; set; }
        
        [DataMember]
        public string Author { get; set; }
        
        [DataMember]
        public DateTime StartTime { get; set; }
        
        [DataMember]
        public string Title { get; set; }
    }

    /// <summary>
    /// The service's answer to a NotamsRequest.
    /// </summary>
    public class NotamResponse
    {
        /// <summary>
        /// An empty array and a null array are different states for callers to check.
        /// </summary>
        public Notam[] Notams { get; set; }
    }
}
