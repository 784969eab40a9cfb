/*
 * Merges exceptions from many sources into one observable stream. Callers either push an exception
 * directly or hand over a task, whose exception is published if it faults.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AppComponents.Error
{
    public sealed class ErrorRouter
    {
        private readonly ISubject<Exception> _errors = Subject.Synchronize(new Subject<Exception>());

        public IObservable<Exception> Errors => _errors;

        public void PushException(Exception exception)
        {
            // For a faulted task, the AggregateException is unwrapped to its first inner
            // exception. For example, a task that failed with InvalidOperationException is
            // published as that InvalidOperationException.
            _errors.OnNext(exception.InnerException ?? exception);
        }

        public Task PushTask(Task task)
        {
            task.ContinueWith(t => { if (t.IsFaulted) { PushException(t.Exception); } },
                TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }

        public Task<T> PushTask<T>(Task<T> task)
        {
            PushTask((Task)task);
            return task;
        }
    }
}
