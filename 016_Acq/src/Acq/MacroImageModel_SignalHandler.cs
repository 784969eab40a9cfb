/*
 * Bridges native property-change signals for a macro image model to a .NET PropertyChanged event.
 * The constructor creates a native signal instance, and handlers are combined into one delegate
 * field under a lock. A PropertySignalAdapter link and the m_links counter decide when the native
 * handler is attached to or detached from the shared native root. ConnectInstanceToRoot
 * re-attaches it only while links remain, and Dispose destroys the native signal instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using bridge;


namespace Acq
{
   internal partial class MacroImageModel_SignalHandler : System.IDisposable
   {
      /// <summary>
      /// Native signal instance owned by this handler; it is set to null after AcqDestructor
      /// destroys it.
      /// </summary>
      private unsafe NativeLayouts.NativeBlock80* m_instance;
      /// <summary>
      /// Count of live signal links. OnLinkRemoved disconnects the native handler when it reaches
      /// zero, and ConnectInstanceToRoot connects only while it is above zero.
      /// </summary>
      private uint m_links;
      /// <summary>
      /// Lock that guards the handler delegate, the adapter link and m_links.
      /// </summary>
      private System.Object m_signalSync;

      unsafe public MacroImageModel_SignalHandler(NativeLayouts.NativeBlock43* A_0) : base()
      {
         m_instance = global::Module1.CreateMacroImageSignalInstance(A_0);
         m_links = 0;
         m_signalSync = new System.Object();
         m_sigPropertyChangedLink = null;
         // Keeps this object reachable until the native instance has been created and stored.
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         global::Module1.DestroyMacroImageSignalInstance(m_instance);
         m_instance = null;
         System.GC.KeepAlive(this);
      }

      public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
      {
         add
         {
            AddPropertyChangedHandler(value);
         }
         remove
         {
            System.Threading.Monitor.Enter(m_signalSync);
            try
            {

               // Removing the last handler leaves the delegate null, which triggers teardown of
               // the native link. Removing a handler that was never added leaves the delegate
               // unchanged.
               m_sigPropertyChangedHandlers = (PropertyChangedEventHandler)System.Delegate.Remove(m_sigPropertyChangedHandlers, value);
               if (m_sigPropertyChangedHandlers == null)
               {
                  PropertySignalAdapter propertySignalAdapter = m_sigPropertyChangedLink;
                  if (propertySignalAdapter != null)
                  {
                     // The adapter is disposed and the field cleared before the count drops, so
                     // the field never refers to a disposed adapter.
                     propertySignalAdapter.Dispose();
                     m_sigPropertyChangedLink = null;
                     OnLinkRemoved();
                  }
               }
            }
            finally { System.Threading.Monitor.Exit(m_signalSync); }
         }
      }

      /* This method raises the event PropertyChanged. It can be used from within
       * class implementations to signal this state change. */
      [SpecialName]
      private void raise_PropertyChanged(System.Object A_0, System.ComponentModel.PropertyChangedEventArgs A_1)
      {
         // The field is copied first, so a concurrent remove cannot null it between the check and
         // the call.
         System.ComponentModel.PropertyChangedEventHandler handler = m_sigPropertyChangedHandlers;
         if (handler != null) { handler(A_0, A_1); }
      }

      unsafe public void ConnectInstanceToRoot()
      {
         System.Threading.Monitor.Enter(m_signalSync);
         try
         {
            if (m_links > 0)
            {
               // Registers this handler with the shared native root; the model wrapper calls this
               // when it is passed into native code.
               global::Module1.ConnectMacroImageSignalHandler(bridge.NativeResourceHolder.Get(), m_instance, this);
            }
         }
         finally { System.Threading.Monitor.Exit(m_signalSync); }
         System.GC.KeepAlive(this);
      }

      public bool IsConnected()
      {
         // Reports connection by whether any PropertyChanged handler is attached, not by m_links.
         return m_sigPropertyChangedHandlers != null;
      }

      private unsafe void OnLinkRemoved()
      {
         // The caller holds m_signalSync. Pre-decrement: with m_links at 1, val becomes 0 and the
         // native handler is disconnected; at 2 it becomes 1 and stays connected.
         uint val = --m_links;
         if (val == 0)
         {
            global::Module1.DisconnectMacroImageSignalHandler(bridge.NativeResourceHolder.Get(), m_instance);
         }
         System.GC.KeepAlive(this);
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
         // Both branches end in AcqDestructor, so either path destroys the native signal instance
         // the same way.
         if (A_0)
         {
            InstanceFinalizer();
         }
         else
         {
            AcqDestructor();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         // The native instance is already destroyed, so finalization is skipped.
         System.GC.SuppressFinalize(this);
      }

      private class PropertySignalAdapter : bridge.SignalLinkHandle
      {
         unsafe public PropertySignalAdapter(NativeLayouts.NativeBlock64_18* provider, bridge.MacroImageSignals.PropertyChangedProvider.Delegate deleg) : base(provider, deleg)
         {
         }
      }
      PropertySignalAdapter m_sigPropertyChangedLink;
      private PropertyChangedEventHandler m_sigPropertyChangedHandlers;
   }
}
