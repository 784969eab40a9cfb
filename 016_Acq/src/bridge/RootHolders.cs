/*
 * Per-AppDomain native roots of the registries and wrapper factories that the wrappers name: each
 * holder allocates its 32-byte root on first use and frees it when the domain unloads.
 */
namespace bridge
{
    /// <summary>
    /// Allocates native roots whose lifetime is tied to the current AppDomain instead of to any
    /// managed object.
    /// </summary>
    internal static unsafe class RootBlock
    {
        /// <summary>
        /// The block is always 32 bytes, whatever T is; both root types used below are declared
        /// with Size = 32, so the sizes match.
        /// </summary>
        internal static T* Create<T>() where T : unmanaged
        {
            T* root = (T*)global::Module1.New(32);
            // The lambda captures this root, so each call adds its own unload handler that frees
            // exactly the block it allocated, with the same 32-byte size.
            System.AppDomain.CurrentDomain.DomainUnload += (s, e) => global::Module1.delete(root, 32UL);
            return root;
        }
    }

    internal static unsafe class NativePositionListRegistry
    {
        /// <summary>
        /// The static readonly initializer runs once, when the type is initialized, so every Get
        /// call in the domain returns the same pointer.
        /// </summary>
        private static readonly NativeSignalHandlerProvider* s_instance = RootBlock.Create<NativeSignalHandlerProvider>();
        public static NativeSignalHandlerProvider* Get() => s_instance;
    }

    internal static unsafe class PositionListWrapperFactory
    {
        /// <summary>
        /// Each holder below owns a separate block, so holders of the same layout type never share
        /// a root.
        /// </summary>
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }

    internal static unsafe class BridgeContextHolder
    {
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }

    internal static unsafe class BridgeWrapperFactory
    {
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }

    internal static unsafe class StageRegistry
    {
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }

    internal static unsafe class StgNavigatorWrapperFactory
    {
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }

    internal static unsafe class RectMIASignalContext
    {
        private static readonly NativeBridgeContext* s_instance = RootBlock.Create<NativeBridgeContext>();
        public static NativeBridgeContext* Get() => s_instance;
    }
}
