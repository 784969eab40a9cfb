/*
 * Managed wrapper over a native macro image model, holding a native pointer obtained from A_0 and
 * released on dispose. Construction reuses a signal handler already registered with the native
 * root for the same model, or creates one. Several wrappers of one model therefore share
 * PropertyChanged subscriptions. The static typemap methods convert between native pointers and
 * wrappers. GetWrapper and Wrap return null for an empty pointer, and Unwrap writes the held
 * pointer out and reconnects the signal handler.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using bridge;


namespace Acq
{
   public class MacroImageModel : IMacroImageModel, System.IDisposable
   {
      /// <summary>
      /// Native model pointer; it is released in AcqDestructor and written out by typemap__Unwrap.
      /// </summary>
      private unsafe NativeLayouts.NativeBlock43* m_spNativeInstance;
      /// <summary>
      /// Signal handler that may be shared with other wrappers of the same native model. This class
      /// only drops its reference and never disposes it.
      /// </summary>
      private MacroImageModel_SignalHandler m_signalHandler;

      unsafe public MacroImageModel(NativeLayouts.NativeBlock43* A_0) : base()
      {
         m_spNativeInstance = global::Module1.CopyMacroImageModelPtr(A_0);
         bridge.NativeResource* root = bridge.NativeResourceHolder.Get();
         // Looked up with the caller's A_0, so a handler already registered for that native object
         // is found and shared.
         m_signalHandler = global::Module1.FindMacroImageSignalHandler(root, A_0);
         // A new handler, built over this wrapper's pointer, is created only when none is
         // registered.
         if (m_signalHandler == null) { m_signalHandler = new MacroImageModel_SignalHandler(m_spNativeInstance); }
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         m_signalHandler = null;
         global::Module1.ReleaseMacroImageModelPtr(m_spNativeInstance);
         m_spNativeInstance = null;
         System.GC.KeepAlive(this);
      }

      public virtual event PropertyChangedEventHandler PropertyChanged
      {
         // Subscriptions are stored on the signal handler, not on this wrapper.
         add { m_signalHandler.PropertyChanged += value; }
         remove { m_signalHandler.PropertyChanged -= value; }
      }

      /// <summary>
      /// Empty: the event is raised through the signal handler, not here.
      /// </summary>
      [SpecialName] virtual public void raise_PropertyChanged(System.Object __unnamed000, System.ComponentModel.PropertyChangedEventArgs param)
      {
      }

      /// <summary>
      /// Creates a managed type instance on demand.
      /// </summary>
      /// <param name="A_0">The native C++ pointer to the object for which a managed instance is desired.</param>
      /// <returns>The managed wrapper, or null when the native pointer is empty.</returns>
      unsafe public static IMacroImageModel typemap__GetWrapper(System.IntPtr A_0)
      {
         NativeLayouts.NativeBlock43* unique_ptr = (NativeLayouts.NativeBlock43*)A_0.ToPointer();
         bool ifResult;
         // A zero first 64-bit word marks an empty native pointer. In that case null is returned
         // without consulting the native state holder.
         if (*(long*)unique_ptr == 0L)
         {
            ifResult = false;
         }
         else
         {
            ifResult = true;
         }
         IMacroImageModel retval;
         if (ifResult)
         {
            // Obtains the wrapper for this pointer from the native state holder.
            retval = global::Module1.GetMacroImageModelWrapper(bridge.NativeStateHolder.Get(), unique_ptr);
         }
         else
         {
            retval = null;
         }
         return retval;
      }
      unsafe public static IMacroImageModel typemap__Wrap(System.IntPtr A_0)
      {
         NativeLayouts.NativeBlock43* sp = (NativeLayouts.NativeBlock43*)A_0.ToPointer();
         bool ifResult;
         // Same emptiness test as typemap__GetWrapper, but a non-empty pointer is wrapped through
         // WrapMacroImageModel.
         if (*(long*)sp == 0L)
         {
            ifResult = false;
         }
         else
         {
            ifResult = true;
         }
         IMacroImageModel retval;
         if (ifResult)
         {
            retval = global::Module1.WrapMacroImageModel(bridge.NativeStateHolder.Get(), sp);
         }
         else
         {
            retval = null;
         }
         return retval;
      }
      unsafe public static void typemap__Unwrap(IMacroImageModel A_0, System.IntPtr A_1)
      {
         // The cast throws InvalidCastException for any other IMacroImageModel implementation. A
         // null A_0 leaves A_1 untouched.
         MacroImageModel src = (MacroImageModel)A_0;
         if (src != null)
         {
            global::Module1.AssignMacroImageModelPtr((NativeLayouts.NativeBlock43*)A_1.ToPointer(), src.m_spNativeInstance);
            // After the pointer is handed to native code, the signal handler is reconnected to the
            // root if it has live links.
            src.bridge__PassIntoNativeCode();
         }
      }

      virtual protected void bridge__PassIntoNativeCode()
      {
         m_signalHandler.ConnectInstanceToRoot();
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
         // Disposal and the other path release the native pointer identically.
         AcqDestructor();
      }

      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
      }

   }

}
