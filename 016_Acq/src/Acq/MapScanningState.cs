/*
 * Gives managed code an opaque 40-byte struct matching the native map scanning state; CopyFrom and
 * Destroy pass its address to native copy and destroy routines.
 */
using System.Runtime.InteropServices;

namespace acq
{
	/// <summary> Managed view of the native map scanning state </summary>
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal unsafe struct MapScanningState
	{
		/// <summary>
		/// Size = 40 on the layout makes the struct 40 bytes; this long only covers the first 8,
		/// and the native side owns the meaning of all of it.
		/// </summary>
		private long storage;

		public static void CopyFrom(MapScanningState* target, MapScanningState* source)
		{
			// Only the target is checked: a null target makes the copy a no-op, while the source
			// is passed on unchecked.
			if (target != null)
			{
				NativeMethods.CopyMapScanningState((NativeLayouts.MapScanningStateLayout*)target, (NativeLayouts.MapScanningStateLayout*)source);
			}
		}

		public static void Destroy(MapScanningState* state)
		{
			NativeMethods.DestroyMapScanningState((NativeLayouts.MapScanningStateStorage*)state);
		}
	}
}
