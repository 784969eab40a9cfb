/*
 * Managed wrapper over native map-scanning settings that exposes their state as an IObservable. It
 * holds a native pointer and shares a signal handler found through the platform resource root,
 * creating one if none is found. Static typemap methods convert to and from native pointers and
 * return null for empty pointers. Each read of State returns a new adapter bound to the shared
 * handler's Subscribe method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using bridge;


namespace Galsafen.Acquisition
{
   public class MapScanningSettings : IMapScanningSettings, System.IDisposable
   {
      /// <summary>
      /// Native settings pointer; it is released and nulled in AcqDestructor and written out by
      /// typemap__Unwrap.
      /// </summary>
      private unsafe NativeLayouts.NativeBlock44* m_spNativeInstance;
      /// <summary>
      /// Handler shared with other wrappers of the same native settings. AcqDestructor drops this
      /// reference but never disposes it.
      /// </summary>
      private MapScanningSettings_SignalHandler m_signalHandler;

      unsafe public MapScanningSettings(NativeLayouts.NativeBlock44* A_0) : base()
      {
         m_spNativeInstance = global::Module1.CopyMapScanningSettingsPtr(A_0);
         bridge.PlatformResource* root = bridge.PlatformResourceHolder.Get();
         // The lookup uses the caller's pointer, so wrappers of one native object share one
         // handler and its subscriptions.
         m_signalHandler = global::Module1.FindMapScanningSignalHandler(root, A_0);
         if (m_signalHandler == null) { m_signalHandler = new MapScanningSettings_SignalHandler(m_spNativeInstance); }
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         // The handler reference is dropped first; then the native pointer is released and nulled.
         m_signalHandler = null;
         global::Module1.ReleaseMapScanningSettingsPtr(m_spNativeInstance);
         m_spNativeInstance = null;
         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Creates a managed type instance on demand.
      /// </summary>
      /// <param name="A_0">The native C++ pointer to the object for which a managed instance is desired.</param>
      /// <returns>The managed wrapper, or null when the native pointer is empty.</returns>
      unsafe public static IMapScanningSettings typemap__GetWrapper(System.IntPtr A_0)
      {
         NativeLayouts.NativeBlock44* unique_ptr = (NativeLayouts.NativeBlock44*)A_0.ToPointer();
         bool ifResult;
         // A zero first 64-bit word means an empty pointer, and null is returned without
         // consulting the state holder.
         if (*(long*)unique_ptr == 0L)
         {
            ifResult = false;
         }
         else
         {
            ifResult = true;
         }
         IMapScanningSettings retval;
         if (ifResult)
         {
            // Retrieves the wrapper for this pointer from the platform state holder.
            retval = global::Module1.GetMapScanningSettingsWrapper(bridge.PlatformStateHolder.Get(), unique_ptr);
         }
         else
         {
            retval = null;
         }
         return retval;
      }
      unsafe public static IMapScanningSettings typemap__Wrap(System.IntPtr A_0)
      {
         NativeLayouts.NativeBlock44* sp = (NativeLayouts.NativeBlock44*)A_0.ToPointer();
         bool ifResult;
         // Same emptiness test; a non-empty pointer is wrapped through WrapMapScanningSettings.
         if (*(long*)sp == 0L)
         {
            ifResult = false;
         }
         else
         {
            ifResult = true;
         }
         IMapScanningSettings retval;
         if (ifResult)
         {
            retval = global::Module1.WrapMapScanningSettings(bridge.PlatformStateHolder.Get(), sp);
         }
         else
         {
            retval = null;
         }
         return retval;
      }
      unsafe public static void typemap__Unwrap(IMapScanningSettings A_0, System.IntPtr A_1)
      {
         // A wrapper of another implementation throws InvalidCastException. A null A_0 leaves A_1
         // as it is.
         MapScanningSettings src = (MapScanningSettings)A_0;
         if (src != null)
         {
            global::Module1.AssignMapScanningSettingsPtr((NativeLayouts.NativeBlock44*)A_1.ToPointer(), src.m_spNativeInstance);
            // Reconnects the shared signal handler to the root when it has live links.
            src.bridge__PassIntoNativeCode();
         }
      }

      virtual public System.IObservable<IMapScanningState> State
      {
         get
         {
            // The adapter is built around m_signalHandler.Subscribe, so every read yields a new
            // object over the same shared handler.
            return new bridge.ObservablePropertyAdapter<IMapScanningState>(new bridge.ObservablePropertyAdapter<IMapScanningState>.SubscribeToObservable(m_signalHandler.Subscribe));
         }
      }

      /// <summary>Sets the map-scanning position; the task faults when the engine does not define it.</summary>
      unsafe public virtual System.Threading.Tasks.Task SetPositionAsync(MapScanningType mapPosition)
      {
         if (global::Module1.SetMapScanningPosition(m_spNativeInstance, (int)mapPosition) == 0)
         {
            return System.Threading.Tasks.Task.CompletedTask;
         }
         return System.Threading.Tasks.Task.FromException(new System.ArgumentOutOfRangeException(nameof(mapPosition), mapPosition, "The map-scanning position is not defined."));
      }

      virtual protected void bridge__PassIntoNativeCode()
      {
         m_signalHandler.ConnectInstanceToRoot();
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
         // Both disposal paths release the native pointer the same way.
         AcqDestructor();
      }

      public void Dispose()
      {
         Dispose(true);
         System.GC.SuppressFinalize(this);
      }

   }

}
