/*
 * Bridges three native position-list signals (stage objects, selection and edition-disabled) to
 * IObservable subscribers. Each signal keeps its own set of adapters, and one lock guards all
 * three sets. Emptying any set decrements the shared m_links counter. Only when that counter
 * reaches zero is the native handler disconnected from the position-list registry.
 * ConnectInstanceToRoot re-attaches it while any link remains, IsConnected reports whether any set
 * is non-empty, and Dispose destroys the native signal instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using bridge;


namespace Acq
{
   internal class PositionList_SignalHandler : System.IDisposable
   {
      /// <summary>
      /// Native signal instance created from the list pointer; it is cleared after destruction.
      /// </summary>
      private unsafe NativeLayouts.NativeBlock82* m_instance;
      /// <summary>
      /// Shared link count across the three signals. Emptying one set while another still has
      /// subscribers takes it, for example, from 2 to 1, which keeps the native handler connected.
      /// </summary>
      private uint m_links;
      /// <summary>
      /// One lock covers all three adapter sets and the counter, so unsubscribes on different
      /// signals cannot interleave their updates to m_links.
      /// </summary>
      private System.Object m_signalSync;

      unsafe public PositionList_SignalHandler(NativeLayouts.NativeBlock46* A_0) : base()
      {
         m_instance = global::Module1.CreatePositionListSignalInstance(A_0);
         m_links = 0;
         m_signalSync = new System.Object();
         // All three sets start empty, so IsConnected returns false until something subscribes.
         m_StageObjectsObserverAdapter = new System.Collections.Generic.HashSet<StageObjectsObservableAdapter>();
         m_SelectionObserverAdapter = new System.Collections.Generic.HashSet<SelectionObservableAdapter>();
         m_EditionDisabledObserverAdapter = new System.Collections.Generic.HashSet<EditionDisabledObservableAdapter>();
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         global::Module1.DestroyPositionListSignalInstance(m_instance);
         m_instance = null;
         System.GC.KeepAlive(this);
      }

      unsafe public void ConnectInstanceToRoot()
      {
         using (new msclr.@lock(m_signalSync))
         {
            if (m_links > 0)
            {
               // Attaches to the position-list registry, not to the platform root used by the
               // settings signal.
               global::Module1.ConnectPositionListSignalHandler(bridge.NativePositionListRegistry.Get(), m_instance, this);
            }
         }
         System.GC.KeepAlive(this);
      }

      public bool IsConnected()
      {
         // False only when all three sets are empty.
         return ((m_StageObjectsObserverAdapter.Count == 0) && (m_SelectionObserverAdapter.Count == 0) && (m_EditionDisabledObserverAdapter.Count == 0)) ? false : true;
      }

      private void Unsubscribe(EditionDisabledObservableAdapter A_0)
      {
         // The lock is created inside try, so finally disposes it only if it was acquired.
         msclr.@lock @lock = null;
         try
         {
            @lock = new msclr.@lock(m_signalSync);
            // The link count drops only when this adapter was present and was the last
            // edition-disabled subscriber.
            if (m_EditionDisabledObserverAdapter.Remove(A_0) && m_EditionDisabledObserverAdapter.Count == 0) { OnLinkRemoved(); }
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
      private void Unsubscribe(SelectionObservableAdapter A_0)
      {
         msclr.@lock @lock = null;
         try
         {
            @lock = new msclr.@lock(m_signalSync);
            // Same rule for selection: the count drops only when the last selection subscriber
            // leaves.
            if (m_SelectionObserverAdapter.Remove(A_0) && m_SelectionObserverAdapter.Count == 0) { OnLinkRemoved(); }
            if (A_0 != null)
            {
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
      private void Unsubscribe(StageObjectsObservableAdapter A_0)
      {
         msclr.@lock @lock = null;
         try
         {
            @lock = new msclr.@lock(m_signalSync);
            // Same rule for stage objects: only removing the last stage-objects adapter decrements
            // the count.
            if (m_StageObjectsObserverAdapter.Remove(A_0) && m_StageObjectsObserverAdapter.Count == 0) { OnLinkRemoved(); }
            if (A_0 != null)
            {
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

      // Signals of the native list: 0 stage objects, 1 selection, 2 edition disabled. The first
      // subscriber of a signal adds a link and connects the handler to the registry.
      unsafe public System.IDisposable Subscribe(System.IObserver<System.Collections.Generic.IReadOnlyList<IStageObject>> observer)
      {
         using (new msclr.@lock(m_signalSync))
         {
            StageObjectsObservableAdapter adapter = new StageObjectsObservableAdapter(observer, (NativeLayouts.NativeBlock64_22*)global::Module1.Signal(m_instance, 0), OnStageObjectsNext);
            if (m_StageObjectsObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
            m_StageObjectsObserverAdapter.Add(adapter);
            return new Unsubscriber(() => Unsubscribe(adapter));
         }
      }
      unsafe public System.IDisposable Subscribe(System.IObserver<System.Collections.Generic.IReadOnlyList<System.Int32>> observer)
      {
         using (new msclr.@lock(m_signalSync))
         {
            SelectionObservableAdapter adapter = new SelectionObservableAdapter(observer, (NativeLayouts.NativeBlock64_21*)global::Module1.Signal(m_instance, 1), OnSelectionNext);
            if (m_SelectionObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
            m_SelectionObserverAdapter.Add(adapter);
            return new Unsubscriber(() => Unsubscribe(adapter));
         }
      }
      unsafe public System.IDisposable Subscribe(System.IObserver<System.Boolean> observer)
      {
         using (new msclr.@lock(m_signalSync))
         {
            EditionDisabledObservableAdapter adapter = new EditionDisabledObservableAdapter(observer, (NativeLayouts.NativeBlock64_16*)global::Module1.Signal(m_instance, 2), OnEditionDisabledNext);
            if (m_EditionDisabledObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
            m_EditionDisabledObserverAdapter.Add(adapter);
            return new Unsubscriber(() => Unsubscribe(adapter));
         }
      }

      unsafe private void OnStageObjectsNext(System.IObserver<System.Collections.Generic.IReadOnlyList<IStageObject>> A_0, NativeLayouts.NativeBlock49* A_1, int A_2)
      {
         // Each item is a smart pointer of the native array; the wrapper of a known object is reused.
         System.Collections.Generic.List<IStageObject> items = new System.Collections.Generic.List<IStageObject>(A_2);
         for (int i = 0; i < A_2; i++)
         {
            items.Add(StageObject.typemap__GetWrapper(new System.IntPtr(A_1 + i)));
         }
         A_0.OnNext(items);
      }
      private void OnSelectionNext(System.IObserver<System.Collections.Generic.IReadOnlyList<System.Int32>> A_0, System.Collections.Generic.IReadOnlyList<System.Int32> A_1)
      {
         A_0.OnNext(A_1);
      }
      private void OnEditionDisabledNext(System.IObserver<System.Boolean> A_0, System.Boolean A_1)
      {
         // Forwards an edition-disabled value straight to one observer. No lock is taken, so
         // OnNext runs on the calling thread.
         A_0.OnNext(A_1);
      }
      private unsafe void OnLinkRemoved()
      {
         // Callers hold m_signalSync. Example: with links at 1, val becomes 0 and the handler is
         // disconnected; with links at 3, val becomes 2 and it stays connected.
         uint val = --m_links;
         if (val == 0)
         {
            global::Module1.DisconnectPositionListSignalHandler(bridge.NativePositionListRegistry.Get(), m_instance);
         }
         System.GC.KeepAlive(this);
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
         // Both branches end in AcqDestructor, so the native signal instance is destroyed the same
         // way either way.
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
         // The native instance is already destroyed, so the finalizer is suppressed.
         System.GC.SuppressFinalize(this);
      }

      private class StageObjectsObservableAdapter : bridge.StageObjectsObservableBase
      {
         unsafe public StageObjectsObservableAdapter(System.IObserver<System.Collections.Generic.IReadOnlyList<IStageObject>> observer, NativeLayouts.NativeBlock64_22* provider, bridge.StageObjectsObservableBase.OnNextDelegate deleg) : base(observer, provider, deleg)
         {
         }
      }
      private class SelectionObservableAdapter : bridge.SelectionObservableBase
      {
         unsafe public SelectionObservableAdapter(System.IObserver<System.Collections.Generic.IReadOnlyList<System.Int32>> observer, NativeLayouts.NativeBlock64_21* provider, bridge.SelectionObservableBase.OnNextDelegate deleg) : base(observer, provider, deleg)
         {
         }
      }
      private class EditionDisabledObservableAdapter : bridge.EditionDisabledObservableBase
      {
         unsafe public EditionDisabledObservableAdapter(System.IObserver<System.Boolean> observer, NativeLayouts.NativeBlock64_16* provider, bridge.EditionDisabledObservableBase.OnNextDelegate deleg) : base(observer, provider, deleg)
         {
         }
      }
      private System.Collections.Generic.HashSet<StageObjectsObservableAdapter> m_StageObjectsObserverAdapter;
      private System.Collections.Generic.HashSet<SelectionObservableAdapter> m_SelectionObserverAdapter;
      private System.Collections.Generic.HashSet<EditionDisabledObservableAdapter> m_EditionDisabledObserverAdapter;
   }
}
