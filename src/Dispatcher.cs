/*
 * Queues actions to run later on the thread that calls ExecuteInvokes, each after a delay in
 * milliseconds. A lock guards the queue, so BeginInvoke may be called from any thread.
 * ExecuteInvokes takes the due entries out under the lock and runs them after releasing it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ModernHttpClient;
using InfiniteFlight;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;

namespace Alvatec.InfiniteRunway
{
    public static class Dispatcher
    {
        static object listLock;
        static List<DelayedAction> _actions;
        static List<DelayedAction> calledItems;

        static Dispatcher()
        {
            listLock = new object();
            _actions = new List<DelayedAction>();
            calledItems = new List<DelayedAction>();
        }

        class DelayedAction
        {
            Action _action;
            int _timeToCall;

            public System.Action Action
            {
                get { return _action; }
                set { _action = value; }
            }

            public int TimeToCall
            {
                get { return _timeToCall; }
                set { _timeToCall = value; }
            }
        }

        /// <summary>
        /// Runs the call on the first ExecuteInvokes after delay milliseconds.
        /// </summary>
        public static void BeginInvoke(Action call, int delay)
        {
            lock (listLock)
            {
                _actions.Add(new DelayedAction { Action = call, TimeToCall = Environment.TickCount + delay });
            }
        }

        public static void BeginInvoke(System.Action call)
        {
            BeginInvoke(call, 0);
        }

        /// <summary>
        /// Runs the queued calls that are due, outside the lock, so a call may queue another.
        /// </summary>
        public static void ExecuteInvokes()
        {
            lock (listLock)
            {
                calledItems.Clear();
                // The difference is compared with zero rather than comparing the two times, so the
                // check still holds when Environment.TickCount wraps past int.MaxValue.
                calledItems.AddRange(_actions.FindAll(a => a.TimeToCall - Environment.TickCount <= 0));
                _actions.RemoveAll(calledItems.Contains);
            }
            foreach (var item in calledItems)
            {
                // An action queued by a running action goes into the queue, not this batch, so it
                // runs on a later ExecuteInvokes.
                item.Action();
            }
        }
    }
}
