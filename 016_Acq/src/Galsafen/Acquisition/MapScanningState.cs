/*
 * Owns a native map-scanning state object cloned from the pointer passed to the constructor. The
 * address is exposed through gen__get_native_object, and the clone is deleted on dispose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;


namespace Galsafen.Acquisition
{
   public class MapScanningState : IMapScanningState, System.IDisposable
   {
      /// <summary>
      /// Clone owned by this wrapper; the caller's original object is not owned here.
      /// </summary>
      private unsafe global::NativeAcquisition.MapScanningState* m_pNativeInstance;

      unsafe public MapScanningState(System.IntPtr A_0) : base()
      {
         // Because the object is cloned, the caller keeps ownership of the object at A_0.
         m_pNativeInstance = global::Module1.CloneMapScanningState((global::NativeAcquisition.MapScanningState*)A_0.ToPointer());
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         global::Module1.DeleteMapScanningState(m_pNativeInstance);
         m_pNativeInstance = null;
         System.GC.KeepAlive(this);
      }

      unsafe public System.IntPtr gen__get_native_object()
      {
         // Returns the owned pointer itself, not a copy. After Dispose it is IntPtr.Zero, because
         // AcqDestructor nulls the field.
         System.IntPtr retval = new System.IntPtr(m_pNativeInstance);
         return retval;
      }

      /// <summary>A new parameter wrapper, cloned from the position held at the start of the state.</summary>
      unsafe public virtual IMapScanningStateParameter Position => new MapScanningStateParameter(new System.IntPtr(m_pNativeInstance));

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool A_0)
      {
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

      ~MapScanningState()
      {
         Dispose(false);
      }

   }

}
