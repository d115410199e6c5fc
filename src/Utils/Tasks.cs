using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Work in steps that MoveNext drives one pass at a time. A step made by EnumerateReturn waits
    /// for a task; one made by Enumerate runs once the step it follows has finished.
    /// </summary>
    public static class Tasks
    {
        /// <summary>
        /// Each pass calls action with the number of passes still to come: 1 while the task runs,
        /// 0 once it has finished, which ends the step.
        /// </summary>
        public static IEnumerator<int> EnumerateReturn(Task task, Action<int> action)
        {
            return new Step<int>(() =>
            {
                int count = task.IsCompleted ? 0 : 1;
                action(count);
                return count;
            }, count => count == 0, () => task.Status == TaskStatus.RanToCompletion);
        }

        /// <summary>
        /// action runs when previous finishes, told whether its task ran to completion; driving
        /// the step returned drives previous.
        /// </summary>
        public static IEnumerator<bool> Enumerate(IEnumerator<int> previous, Action<bool> action)
        {
            var step = (Step<int>)previous;
            step.Finished += action;
            return new Step<bool>(() => previous.MoveNext(), more => !more, step.Succeeded);
        }

        class Step<T> : IEnumerator<T>
        {
            readonly Func<T> pass;
            readonly Func<T, bool> isLast;
            internal readonly Func<bool> Succeeded;

            internal event Action<bool> Finished = delegate { };

            public Step(Func<T> pass, Func<T, bool> isLast, Func<bool> succeeded)
            {
                this.pass = pass;
                this.isLast = isLast;
                Succeeded = succeeded;
            }

            public T Current { get; private set; }

            object IEnumerator.Current { get { return Current; } }

            public bool MoveNext()
            {
                Current = pass();
                if (!isLast(Current))
                    return true;
                Finished(Succeeded());
                return false;
            }

            public void Reset()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
