/*
 * Wraps a native object as a stage object: it takes its own native reference on construction and
 * releases it on dispose before base cleanup runs.
 */
using System.Runtime.ExceptionServices;

namespace Acq
{
	public unsafe class PolyMIA : StageObject, IPolyMIA
	{
		private NativeLayouts.NativeBlock45* m_spNativeInstance;

		internal PolyMIA(NativeLayouts.NativeBlock45* nativeObject) : base((NativeLayouts.NativeBlock49*)nativeObject)
		{
			// The base gets the original pointer cast to its layout, while this class keeps the
			// separate reference returned by CopyNativeInstance.
			m_spNativeInstance = global::NativeMethods.CopyNativeInstance(nativeObject);
		}

		private void ReleaseNativeInstance()
		{
			global::NativeMethods.ReleaseNativeInstance(m_spNativeInstance);
			// Clearing the field leaves no pointer to an instance that has already been released.
			m_spNativeInstance = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			try
			{
				ReleaseNativeInstance();
			}
			finally
			{
				// Being in finally, base cleanup still runs when releasing the native reference
				// throws.
				base.Dispose(disposing);
			}
		}
	}
}
