/*
 * Pairs each flight lesson's name and description with a factory for its script and lists the
 * lessons in a static catalogue. It also defines an enumerable that forwards enumeration to
 * whatever collection is set as Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A flight lesson: its name, what it teaches, and the script that flies it.
    /// </summary>
    public class FlightLesson
    {
        readonly Func<InfiniteFlightScript> create;

        public FlightLesson(string name, string description, Func<InfiniteFlightScript> create)
        {
            Name = name;
            Description = description;
            this.create = create;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }

        public InfiniteFlightScript CreateScript()
        {
            // The factory runs on every call; for the entries of Lessons, each call builds a new
            // script instance.
            return create();
        }

        public static List<FlightLesson> Lessons { get; } = new List<FlightLesson>
        {
            new FlightLesson(Strings.LessonTakeoff, Strings.LessonTakeoffDescription, () => new TakeoffTutorial()),
            new FlightLesson(Strings.LessonFirstFlight, Strings.LessonFirstFlightDescription, () => new Tutorial01Script()),
        };
    }
}

namespace InfiniteFlight
{
    /// <summary>
    /// The rows a list shows.
    /// </summary>
    public class StringContent : IEnumerable
    {
        public IEnumerable Items { get; set; }

        public IEnumerator GetEnumerator()
        {
            // Items must be set first; enumerating while Items is null throws
            // NullReferenceException.
            return Items.GetEnumerator();
        }
    }
}
