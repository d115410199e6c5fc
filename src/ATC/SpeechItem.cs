/*
 * Holds a message, a priority flag, a frequency ID and a time, each settable from outside and none
 * readable outside the class.
 */
namespace Alvatec.InfiniteRunway.ATC
{
    using System;
    using InfiniteRunway;

    public class SpeechItem
    {
        private MessageBase message;
        private bool priority;
        public MessageBase Message { set { this.message = value; } }
        public bool Priority { set { this.priority = value; } }
        public Guid Frequency { set; private get; }
        public DateTime Time { set; private get; }
    }
}
