/*
 * Runs an action over every item of a concurrent bag, with at most a set number of tasks at a
 * time, and lets a caller block until the work ends. The constructor starts two background loops
 * that share the task list under its lock. Working takes items and starts one task each while the
 * list is below the limit. CleanWorkingTasks drops finished tasks every 100 ms and collects the
 * exceptions of faulted ones. Wait polls Completed, then rethrows those exceptions together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalteVan
{
    public class ParallelWork<T>
    {

        private readonly Action<T> _action;
        private readonly int _threadsCount;
        private readonly CancellationToken? _cancellationToken;
        private readonly Task _workingTask;
        private readonly Task _workingTasksCleaner;

        private List<Task> _activeTasks;
        private readonly List<Exception> _exceptions = new();

        public ConcurrentBag<T> Sources { get; }

        public bool Completed { get; private set; }

        public event EventHandler Complete;

        /// <summary>
        /// Work starts as soon as the object is built; with the default of 5, up to five actions
        /// run at once.
        /// </summary>
        public ParallelWork (ConcurrentBag<T> sources, Action<T> action, int threadsCount = 5, CancellationToken? cancellationToken = null)
        {
            Sources = sources;
            Completed = false;
            _action = action;
            _threadsCount = threadsCount;
            _cancellationToken = cancellationToken;

            if (_cancellationToken.HasValue)
            {
                // Clearing the bag on cancellation empties Sources, so the take loop in Working
                // ends.
                _cancellationToken.Value.Register(StopAll);
            }

            _activeTasks = new List<Task>(_threadsCount);

            _workingTask = Task.Run(Working);
            // The cleaner loops until _workingTask completes, so that field must be set before
            // this task starts.
            _workingTasksCleaner = Task.Run(CleanWorkingTasks);
        }

        private void StopAll()
        {
            Sources.Clear();
        }

        /// <summary>
        /// Waits for Completed; throws when the action threw for any item.
        /// </summary>
        /// <exception cref="AggregateException">The exceptions the action threw.</exception>
        public void Wait ()
        {
            // After a cancellation, Completed is set while started actions may still be running.
            while (!Completed)
            {
                Task.Delay(100).Wait();
            }

            // The cleaner appends to _exceptions under this same lock.
            lock (_activeTasks)
            {
                if (_exceptions.Count > 0)
                {
                    throw new AggregateException(_exceptions);
                }
            }
        }

        private void Working()
        {
            while (Sources.Count > 0)
            {
                // When the list is full, this loop spins without taking items until the cleaner
                // removes a finished task.
                if (_activeTasks.Count < _threadsCount)
                {
                    if(Sources.TryTake(out var source))
                    {
                        lock (_activeTasks)
                        {
                            // Each item gets its own task, and any exception stays in that task
                            // until the cleaner collects it.
                            _activeTasks.Add(Task.Run (() =>
                            {
                                _action.Invoke(source);
                            }));
                        }
                    }
                }

                if (_cancellationToken.HasValue)
                {
                    if (_cancellationToken.Value.IsCancellationRequested && !Completed)
                    {
                        Completed = true;
                        Complete?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            // Waits until the cleaner has removed every started task.
            while (_activeTasks.Count > 0)
            {
                Task.Delay(100).Wait();

                if (_cancellationToken.HasValue)
                {
                    if (_cancellationToken.Value.IsCancellationRequested && !Completed)
                    {
                        Completed = true;
                        Complete?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            // Items added to the bag during the drain start the whole cycle again; the inner call
            // sets Completed, so this call raises nothing.
            if (Sources.Count > 0)
            {
                Working();
            }

            // Complete is raised once: not again after a cancellation or the recursive call.
            if (!Completed)
            {
                Completed = true;
                Complete?.Invoke(this, EventArgs.Empty);
            }
        }

        private void CleanWorkingTasks()
        {
            // Runs until Working ends, which waits for the list to empty.
            while (!_workingTask.IsCompleted)
            {
                lock (_activeTasks)
                {
                    // Takes the same lock Working holds when adding tasks, so the list is never
                    // modified by both at once. A faulted task's exception is kept for Wait.
                    _exceptions.AddRange(_activeTasks.Where(x => x.IsFaulted).SelectMany(x => x.Exception.InnerExceptions));
                    // Exceptions are copied above first, because a task removed here is never
                    // examined again.
                    _activeTasks.RemoveAll(x => x.IsCompleted);
                    _activeTasks.RemoveAll(x => x.IsFaulted);
                    _activeTasks.RemoveAll(x => x.IsCanceled);
                }

                // A finished task can count against the limit for up to about 100 ms.
                Task.Delay(100).Wait();
            }
        }
    }
}
