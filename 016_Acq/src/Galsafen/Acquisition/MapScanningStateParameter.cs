/*
 * Owns a native map-scanning state parameter cloned from the pointer passed to the constructor.
 * The address is exposed through gen__get_native_object, and the clone is deleted when the object
 * is disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;


namespace Galsafen.Acquisition
{
   public class MapScanningStateParameter : IMapScanningStateParameter, System.IDisposable
   {
      /// <summary>
      /// Clone owned by this wrapper and deleted in AcqDestructor.
      /// </summary>
      private unsafe global::xv.type.NativeBlock91* m_pNativeInstance;

      unsafe public MapScanningStateParameter(System.IntPtr A_0) : base()
      {
         // Cloning leaves the object at A_0 in the caller's hands.
         m_pNativeInstance = global::Module1.CloneMapScanningStateParameter((global::xv.type.NativeBlock91*)A_0.ToPointer());
         System.GC.KeepAlive(this);
      }

      private void InstanceFinalizer()
      {
         AcqDestructor();
      }
      private unsafe void AcqDestructor()
      {
         global::Module1.DeleteMapScanningStateParameter(m_pNativeInstance);
         m_pNativeInstance = null;
         System.GC.KeepAlive(this);
      }

      unsafe public System.IntPtr gen__get_native_object()
      {
         // Returns the owned pointer itself, not a copy. It becomes IntPtr.Zero after Dispose,
         // because the field is nulled.
         System.IntPtr retval = new System.IntPtr(m_pNativeInstance);
         return retval;
      }

      unsafe public virtual MapScanningType Value => (MapScanningType)global::Module1.MapScanningValue(m_pNativeInstance);

      unsafe public virtual System.Collections.Generic.IReadOnlyList<MapScanningType> Definition
      {
         get
         {
            int count = global::Module1.MapScanningDefinitionCount(m_pNativeInstance);
            MapScanningType[] types = new MapScanningType[count];
            for (int i = 0; i < count; i++)
            {
               types[i] = (MapScanningType)global::Module1.MapScanningDefinition(m_pNativeInstance, i);
            }
            return types;
         }
      }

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

      ~MapScanningStateParameter()
      {
         Dispose(false);
      }

   }

}
