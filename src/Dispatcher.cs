using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ModernHttpClient;
using InfiniteFlight;
using InfiniteFlight.Common;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds actions queued by BeginInvoke until ExecuteInvokes runs them; listLock guards the
    /// shared lists.
    /// </summary>
    public static class Dispatcher
    {
        static object listLock;
        static List<DelayedAction> _actions;
        static List<DelayedAction> calledItems;

        static Dispatcher()
        {
        }

        /// <summary>
        /// One queued call together with the time at which it becomes due.
        /// </summary>
        class DelayedAction
        {
            Action _action;
            int _timeToCall;

            public System.Action Action
            {
                set { }
            }

            public int TimeToCall
            {
                set { }
            }
        }

        public static void BeginInvoke(Action call, int delay)
        {
        }

        /// <summary>
        /// Overload without a delay, for calls to run on a later ExecuteInvokes.
        /// </summary>
        public static void BeginInvoke(System.Action call)
        {
        }

        public static void ExecuteInvokes()
        {
        }
    }
}
