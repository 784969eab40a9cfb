/*
 * Bridges a native map-scanning state signal to IObservable subscribers. Each subscription is held
 * as a StateObservableAdapter in a set guarded by m_signalSync. Removing the last adapter
 * decrements m_links, and when that count reaches zero the native handler is disconnected from the
 * platform resource root. ConnectInstanceToRoot re-attaches it while links remain, and Dispose
 * destroys the native signal instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using bridge;


namespace Galsafen.Acquisition
{
   internal class MapScanningSettings_SignalHandler : System.IDisposable
   {
      /// <summary>
      /// Native signal instance created from the settings pointer; it is cleared after destruction.
      /// </summary>
      private unsafe NativeLayouts.NativeBlock81* m_instance;
      /// <summary>
      /// Live link count. Here only the state adapter set calls OnLinkRemoved, when it becomes
      /// empty.
      /// </summary>
      private uint m_links;
      private System.Object m_signalSync;

      unsafe public MapScanningSettings_SignalHandler(NativeLayouts.NativeBlock44* A_0) : base()
      {
         m_instance = global::Module1.CreateMapScanningSignalInstance(A_0);
         m_links = 0;
         m_signalSync = new System.Object();
         m_StateObserverAdapter = new System.Collections.Generic.HashSet<StateObservableAdapter>();
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         global::Module1.DestroyMapScanningSignalInstance(m_instance);
         m_instance = null;
         System.GC.KeepAlive(this);
      }

      unsafe public void ConnectInstanceToRoot()
      {
         using (new msclr.@lock(m_signalSync))
         {
            if (m_links > 0)
            {
               global::Module1.ConnectMapScanningSignalHandler(bridge.PlatformResourceHolder.Get(), m_instance, this);
            }
         }
         System.GC.KeepAlive(this);
      }

      public bool IsConnected()
      {
         // True while at least one state subscriber is registered.
         return (m_StateObserverAdapter.Count == 0) ? false : true;
      }

      private void Unsubscribe(StateObservableAdapter A_0)
      {
         // The msclr lock is acquired inside try, so finally releases it only if it was taken.
         msclr.@lock @lock = null;
         try
         {
            @lock = new msclr.@lock(m_signalSync);
            // OnLinkRemoved runs only when this call actually removed the adapter and emptied the
            // set. Removing an unknown or already-removed adapter changes no count.
            if (m_StateObserverAdapter.Remove(A_0) && m_StateObserverAdapter.Count == 0) { OnLinkRemoved(); }
            if (A_0 != null)
            {
               // The adapter is disposed even when it was not found in the set.
               A_0.Dispose();
            }
         }
         finally
         {
            if (@lock != null)
            {
               @lock.Dispose();
            }
         }
      }

      /// <summary>The first subscriber adds a link and connects the handler to the platform root.</summary>
      unsafe public System.IDisposable Subscribe(System.IObserver<IMapScanningState> observer)
      {
         using (new msclr.@lock(m_signalSync))
         {
            StateObservableAdapter adapter = new StateObservableAdapter(observer, (NativeLayouts.NativeBlock64_15*)global::Module1.Signal(m_instance, 0), OnStateNext);
            if (m_StateObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
            m_StateObserverAdapter.Add(adapter);
            return new Unsubscriber(() => Unsubscribe(adapter));
         }
      }

      unsafe private void OnStateNext(System.IObserver<IMapScanningState> observer, acq.MapScanningState* state)
      {
         observer.OnNext(new MapScanningState(new System.IntPtr(state)));
      }

      private unsafe void OnLinkRemoved()
      {
         // The caller holds m_signalSync. Example: with one live link, val becomes 0 and the
         // native handler is disconnected.
         uint val = --m_links;
         if (val == 0)
         {
            global::Module1.DisconnectMapScanningSignalHandler(bridge.PlatformResourceHolder.Get(), m_instance);
         }
         System.GC.KeepAlive(this);
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
         // Both branches destroy the native signal instance through AcqDestructor.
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
         System.GC.SuppressFinalize(this);
      }

      private class StateObservableAdapter : bridge.MapScanningObservable
      {
         unsafe public StateObservableAdapter(System.IObserver<IMapScanningState> observer, NativeLayouts.NativeBlock64_15* provider, bridge.MapScanningObservable.OnNextDelegate deleg) : base(observer, provider, deleg)
         {
         }
      }
      private System.Collections.Generic.HashSet<StateObservableAdapter> m_StateObserverAdapter;
   }
}
