// Delegate types of the native signals' next-value callbacks, one per signal link kind; each takes
// the native value that the signal carries.
namespace bridge.aj
{
    internal static class SignalLinkAltDelegateHolder
    {
        public delegate void Delegate(xv.general.EModalContext A_0);
    }
}

namespace bridge.ak
{
    internal static class SignalLinkDelegateHolder
    {
        public unsafe delegate void Delegate(xv.general.message.Message* A_0);
    }
}

namespace bridge.al
{
    internal static class LinkDelegates
    {
        public unsafe delegate void Delegate(std.NativeBlock16_106* A_0);
    }
}
