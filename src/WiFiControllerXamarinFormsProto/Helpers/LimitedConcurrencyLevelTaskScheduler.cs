/*
 * TaskScheduler that runs queued tasks on the thread pool with at most a fixed number running at
 * once. Tasks wait in a locked FIFO linked list. Each of up to _maxDegreeOfParallelism pool work
 * items drains that list until it is empty, then gives up its slot. Inlining is allowed only on
 * threads that are already draining the list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        /// <summary>
        /// Per-thread flag that is true only while a pool thread runs this scheduler's drain loop;
        /// TryExecuteTaskInline uses it to refuse inlining on other threads.
        /// </summary>
        [ThreadStatic]
        static bool _currentThreadIsProcessingItems;

        readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        readonly int _maxDegreeOfParallelism;
        /// <summary>
        /// Counts active drain work items; it only changes under the _tasks lock.
        /// </summary>
        int _delegatesQueuedOrRunning = 0;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            // Zero or negative limits are rejected, since no task could ever run.
            if (maxDegreeOfParallelism < 1)
                throw new ArgumentOutOfRangeException("maxDegreeOfParallelism");
            _maxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        protected sealed override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                // With a limit of 2 and two workers busy, a third task is only appended; a running
                // worker takes it when it loops back.
                if (_delegatesQueuedOrRunning < _maxDegreeOfParallelism)
                {
                    ++_delegatesQueuedOrRunning;
                    NotifyThreadPoolOfPendingWork();
                }
            }
        }

        void NotifyThreadPoolOfPendingWork()
        {            
            ThreadPool.UnsafeQueueUserWorkItem(_ =>
            {                
                _currentThreadIsProcessingItems = true;
                try
                {                    
                    while (true)
                    {
                        Task item;
                        lock (_tasks)
                        {
                            if (_tasks.Count == 0)
                            {
                                // The decrement happens under the same lock as the empty check, so
                                // a task queued right after sees the freed slot and starts a new
                                // worker instead of being stranded.
                                --_delegatesQueuedOrRunning;
                                break;
                            }                            
                            item = _tasks.First.Value;
                            _tasks.RemoveFirst();
                        }
                        TryExecuteTask(item);
                    }
                }
                finally { _currentThreadIsProcessingItems = false; }
            }, null);
        }

        protected sealed override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {            
            if (!_currentThreadIsProcessingItems) return false;
            // A queued task must first be removed from the list, so that a worker does not also
            // run it; if another worker already took it, inlining fails.
            if (taskWasPreviouslyQueued) return TryDequeue(task) && TryExecuteTask(task);
            else return TryExecuteTask(task);
        }

        protected sealed override bool TryDequeue(Task task)
        {
            lock (_tasks) return _tasks.Remove(task);
        }


        public sealed override int MaximumConcurrencyLevel
        {
            get { return _maxDegreeOfParallelism; }
        }

        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            bool lockTaken = false;
            try
            {                
                Monitor.TryEnter(_tasks, ref lockTaken);
                // TryEnter does not wait: while the list is busy, NotSupportedException is thrown,
                // as TaskScheduler allows for GetScheduledTasks.
                if (!lockTaken) throw new NotSupportedException();
                else return _tasks;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_tasks);
            }
        }
    }
}
