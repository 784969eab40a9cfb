// Managed half of the bridge glue that was C++/CLI: the per-root wrapper caches behind the typemap
// Wrap and GetWrapper functions, the per-root tables of connected signal handlers behind
// GetSignalHandler, and the disposable that a handler's Subscribe returns. Native objects are told
// apart by the object pointer in the first 8 bytes of a shared_ptr copy or a handler's native half.
using System;
using System.Collections.Generic;

namespace bridge
{
    internal static unsafe class BridgeGlue
    {
        private static readonly Dictionary<(IntPtr, long), WeakReference> s_wrappers = new Dictionary<(IntPtr, long), WeakReference>();
        private static readonly Dictionary<(IntPtr, long), object> s_handlers = new Dictionary<(IntPtr, long), object>();

        private static (IntPtr, long) Key(void* root, void* native) => ((IntPtr)root, *(long*)native);

        /// <summary>Makes a new wrapper of the object that sp holds and keeps it in root's cache.</summary>
        public static T Wrap<T>(void* root, void* sp, Func<IntPtr, T> create) where T : class
        {
            T wrapper = create((IntPtr)sp);
            lock (s_wrappers)
            {
                s_wrappers[Key(root, sp)] = new WeakReference(wrapper);
            }
            return wrapper;
        }

        /// <summary>Returns the wrapper that root's cache holds for the object, else wraps it.</summary>
        public static T GetWrapper<T>(void* root, void* sp, Func<IntPtr, T> create) where T : class
        {
            lock (s_wrappers)
            {
                if (s_wrappers.TryGetValue(Key(root, sp), out WeakReference cached) && cached.Target is T wrapper)
                {
                    return wrapper;
                }
            }
            return Wrap(root, sp, create);
        }

        public static void AddHandler(void* root, void* instance, object handler)
        {
            lock (s_handlers)
            {
                s_handlers[Key(root, instance)] = handler;
            }
        }

        public static void RemoveHandler(void* root, void* instance)
        {
            lock (s_handlers)
            {
                s_handlers.Remove(Key(root, instance));
            }
        }

        /// <summary>The handler connected in root for the object that sp holds, or null.</summary>
        public static T GetSignalHandler<T>(void* root, void* sp) where T : class
        {
            lock (s_handlers)
            {
                return s_handlers.TryGetValue(Key(root, sp), out object handler) ? (T)handler : null;
            }
        }
    }

    internal sealed class Unsubscriber : IDisposable
    {
        private readonly Action m_unsubscribe;

        public Unsubscriber(Action unsubscribe)
        {
            m_unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            m_unsubscribe();
        }
    }
}
