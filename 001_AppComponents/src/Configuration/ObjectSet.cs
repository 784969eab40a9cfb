/*
 * Exposes a supplied sequence of objects through IObjectSet, forwarding every enumeration to that
 * sequence, so a lazy query runs again each time.
 */
using System.Collections;
using System.Collections.Generic;

namespace AppComponents.Configuration
{
    class ObjectSet<T, TO> : IObjectSet<T, TO> where TO : class
    {
        private readonly IEnumerable<TO> _objects;

        /// <summary>
        /// The reference is stored without a null check; a null sequence fails only when
        /// enumerated.
        /// </summary>
        public ObjectSet(IEnumerable<TO> objects) => _objects = objects;

        public IEnumerator<TO> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _objects.GetEnumerator();
    }
}

namespace AppComponents.Configuration
{
    public interface IObjectSet<T, TO> : IEnumerable<TO> where TO : class
    {
    }
}
