/*
 * Adding a PropertyChanged handler to the z-stack and macro-image signal handlers: the first handler
 * links the native property-changed signal, adds a link and connects the handler to its root.
 */
namespace Acq
{
    internal partial class ZStackModel_SignalHandler
    {
        private unsafe void AddPropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler value)
        {
            // Holding m_signalSync makes the handler add and the null check on the link a single
            // step, so two threads adding at once cannot each create a link.
            using (new msclr.@lock(this.m_signalSync))
            {
                this.m_sigPropertyChangedHandlers += value;
                // Only an add that finds no link enters this block; later adds just extend the
                // delegate list and reuse the existing adapter.
                if (this.m_sigPropertyChangedLink == null)
                {
                    // Takes signal 0 of m_instance from the engine; the lambda raises
                    // PropertyChanged with this object as the sender for each event the adapter
                    // delivers.
                    this.m_sigPropertyChangedLink = new PropertySignalAdapter((global::NativeLayouts.NativeBlock64_19*)global::Module1.Signal(this.m_instance, 0), args => this.raise_PropertyChanged(this, args));
                    ++this.m_links;
                    this.ConnectInstanceToRoot();
                }
            }
        }
    }

    internal partial class MacroImageModel_SignalHandler
    {
        private unsafe void AddPropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler value)
        {
            using (new msclr.@lock(m_signalSync))
            {
                m_sigPropertyChangedHandlers += value;
                if (m_sigPropertyChangedLink == null)
                {
                    // These are the same steps as in the z-stack handler, except that the signal
                    // is cast to NativeBlock64_18 instead of NativeBlock64_19.
                    m_sigPropertyChangedLink = new PropertySignalAdapter((global::NativeLayouts.NativeBlock64_18*)global::Module1.Signal(m_instance, 0), args => raise_PropertyChanged(this, args));
                    ++m_links;
                    ConnectInstanceToRoot();
                }
            }
        }
    }
}
