/*
 * Each of the three holder classes keeps one native pointer in a static field for the whole
 * AppDomain and hands it out through Get to the wrapper classes' typemap helpers and signal
 * handlers. The static constructor creates the pointer through Module1 the first time the class is
 * used and subscribes to DomainUnload, whose handler passes the pointer to a Module1 teardown
 * call, deletes it and nulls the field, so Get returns null after unload.
 */
using System;

namespace bridge
{
    internal class FontsContextHolder
    {
        private static unsafe bridge.types.FontsHandle* s_instance;

        static unsafe FontsContextHolder()
        {
            s_instance = global::Module1.aix();
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, EventArgs e)
        {
            bridge.types.FontsHandle* instance = s_instance;
            // Skips teardown when the field is already null, so the handler does nothing after it
            // has run once.
            if (instance != null)
            {
                global::Module1.aiz((std.dl*)instance, (std.dm*)instance);
                global::Module1.delete(instance, 16ul);
            }
            // Clearing after the delete makes any later Get return null rather than a freed
            // pointer.
            s_instance = null;
        }

        public static unsafe bridge.types.FontsHandle* Get()
        {
            return s_instance;
        }
    }

    internal class ContextRegistry
    {
        private static unsafe bridge.types.UIContextHandle* s_instance;

        static unsafe ContextRegistry()
        {
            s_instance = global::Module1.amx();
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, EventArgs e)
        {
            bridge.types.UIContextHandle* instance = s_instance;
            if (instance != null)
            {
                global::Module1.amz((std.ez*)instance, (std.fe*)instance);
                global::Module1.delete(instance, 16ul);
            }
            s_instance = null;
        }

        public static unsafe bridge.types.UIContextHandle* Get()
        {
            return s_instance;
        }
    }

    internal class SignalRegistry
    {
        private static unsafe SignalLinkContext* s_instance;

        static unsafe SignalRegistry()
        {
            s_instance = global::Module1.amv();
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, EventArgs e)
        {
            SignalLinkContext* instance = s_instance;
            if (instance != null)
            {
                global::Module1.amf(instance);
                global::Module1.delete(instance, 32ul);
            }
            s_instance = null;
        }

        public static unsafe SignalLinkContext* Get()
        {
            return s_instance;
        }
    }
}

namespace bridge.f
{
    internal class CommonSignalLinkHelper
    {
        /// <summary>
        /// Managed and native signatures for reporting an error, as a managed Exception or as a
        /// pointer to a native std::exception_ptr.
        /// </summary>
        public delegate void ErrorDelegate(Exception A_0);

        public unsafe delegate void NativeErrorDelegate(std.exception_ptr* A_0);
    }
}
