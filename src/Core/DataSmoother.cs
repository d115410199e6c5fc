/*
 * Keeps the latest Capacity float samples in a linked list, newest at the front, trimming from the
 * oldest end after each push.
 */
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    public class DataSmoother
    {
        private int capacity;

        private LinkedList<float> _data = new LinkedList<float>();

        public int Capacity { get { return capacity; } set { capacity = value; } }

        public void PushData(float data)
        {
            _data.AddFirst(data);

            // Capacity starts at 0, so until it is set every pushed value is removed at once; a
            // lowered Capacity trims several values on the next push.
            while (_data.Count > capacity)
                _data.RemoveLast();
        }
    }
}
