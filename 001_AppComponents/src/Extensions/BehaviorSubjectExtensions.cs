/*
 * Emits a value on a BehaviorSubject only when object.Equals says it differs from the current
 * value. For example, a current value of 3 and a new value of 3 emit nothing.
 */
using System.Reactive.Subjects;

namespace AppComponents.Extensions
{
    public static class BehaviorSubjectExtensions
    {
        public static void OnNextIfChanged<T>(this BehaviorSubject<T> subject, T newValue)
        {
            if (!Equals(subject.Value, newValue))
            {
                subject.OnNext(newValue);
            }
        }
    }
}
