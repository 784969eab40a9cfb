/*
 * Callback shapes the native signal sources call: a new UI state for an interactive-selection
 * link (bridge.f), a selection whose elements changed for a selection link (bridge.g).
 */
namespace bridge.f
{
    internal class SignalSource
    {
        public unsafe delegate void Delegate(std.UIStateEvent* value);
    }
}

namespace bridge.g
{
    internal class SignalTarget
    {
        public unsafe delegate void Delegate(img.vector.Selection* value);
    }
}

namespace bridge
{
    /// <summary>
    /// What Subscribe hands back: disposing it ends that one subscription.
    /// </summary>
    internal sealed class Unsubscriber : System.IDisposable
    {
        private readonly System.Action m_unsubscribe;

        public Unsubscriber(System.Action unsubscribe)
        {
            m_unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            m_unsubscribe();
        }
    }
}
