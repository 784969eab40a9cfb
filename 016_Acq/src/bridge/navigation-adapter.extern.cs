/*
 * Connects managed callbacks to native signals and disconnects them on dispose.
 * MapScanningObservable is the main path: it builds an inner Binder around an observer and a
 * caller-supplied conversion delegate, then calls Link. Link stores every delegate it passes to
 * native code in a field, so each stays reachable for as long as the object lives. Link also wraps
 * the managed error callback in SignalLinkSubscription.Binder, which turns a native exception
 * pointer into an Exception. SignalLinkHandle follows the same pattern for property-changed
 * signals, with no completion or error callback. Dispose releases the native link.
 */
using System;
using System.Runtime.ExceptionServices;

namespace bridge
{
	namespace bh
	{
		/// <summary>
		/// The bh and be namespaces declare identical delegate pairs; SignalLinkHandle uses the bh
		/// types and SignalLinkSubscription uses the be types.
		/// </summary>
		internal class CommonSignalLinkHelper
		{
			unsafe public delegate void NativeErrorDelegate(NativeLayouts.exception_ptr* error);
			public delegate void ErrorDelegate(System.Exception error);
		};
	}

	namespace be
	{
		internal class CommonSignalLinkHelper
		{
			unsafe public delegate void NativeErrorDelegate(NativeLayouts.exception_ptr* error);
			public delegate void ErrorDelegate(System.Exception error);
		};
	}

	/// <summary> Owns a native signal connection and releases it on dispose </summary>
	internal unsafe class SignalLinkHandle : IDisposable
	{
		public bh.SignalCallbacks.Delegate m_delegate;
		public CompleteDelegate m_compDeleg;
		public bh.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
		public bh.NativeSignalLink* m_nativeLink;

		/// <summary> Links a property-changed callback to a native signal; the field keeps it alive </summary>
		public SignalLinkHandle(NativeLayouts.NativeBlock64_18* provider, MacroImageSignals.PropertyChangedProvider.Delegate deleg)
		{
			// The data pointer is read as a null-terminated ANSI string that becomes the property
			// name; count is ignored.
			m_delegate = (data, count) => deleg(new System.ComponentModel.PropertyChangedEventArgs(System.Runtime.InteropServices.Marshal.PtrToStringAnsi((IntPtr)data)));
			// Null is passed for the completion and error callbacks, so m_compDeleg and
			// m_errorDeleg are never set on this path.
			m_nativeLink = (bh.NativeSignalLink*)Module1.Connect(provider, m_delegate, null, null);
		}

		private void ReleaseNativeLink()
		{
			NativeMethods.ReleaseNativeSignalLink(m_nativeLink);
			m_nativeLink = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// The disposing flag is not checked, so the link is released on every call.
			ReleaseNativeLink();
		}

		public void Dispose()
		{
			Dispose(true);
			// The native link is already released at this point, so finalization is suppressed.
			GC.SuppressFinalize(this);
		}

		public delegate void CompleteDelegate();
	}

	/// <summary> Owns a native map scanning signal connection and releases it on dispose </summary>
	internal unsafe class SignalLinkSubscription : IDisposable
	{
		public be.MapScanningCallbacks.Delegate m_delegate;
		public CompleteDelegate m_compDeleg;
		public be.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
		public be.NativeSignalLinkHandle* m_nativeLink;

		/// <summary> Links the callbacks to a native signal; the fields keep the delegates alive </summary>
		protected void Link(void* provider, be.MapScanningCallbacks.Delegate next, CompleteDelegate complete, be.CommonSignalLinkHelper.ErrorDelegate error)
		{
			m_delegate = next;
			m_compDeleg = complete;
			// The managed error callback cannot take a native exception pointer directly, so
			// Binder converts it; the field keeps that bound delegate alive while native code
			// holds it.
			m_errorDeleg = new Binder(error).OnError;
			m_nativeLink = (be.NativeSignalLinkHandle*)Module1.Connect(provider, m_delegate, m_compDeleg, m_errorDeleg);
		}

		private void ReleaseNativeLink()
		{
			NativeMethods.ReleaseNativeSignalLinkHandle(m_nativeLink);
			m_nativeLink = null;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			ReleaseNativeLink();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public class Binder
		{
			public be.CommonSignalLinkHelper.ErrorDelegate errorFn_;

			public Binder(be.CommonSignalLinkHelper.ErrorDelegate errorFn)
			{
				errorFn_ = errorFn;
			}

			public void OnError(NativeLayouts.exception_ptr* eptr)
			{
				be.CommonSignalLinkHelper.ErrorDelegate handler = errorFn_;
				// The native exception is converted before the handler runs, so the handler only
				// ever sees a managed Exception.
				Exception exception = NativeMethods.ToManagedException(eptr);
				handler(exception);
			}
		}

		public delegate void CompleteDelegate();
	}

	/// <summary> Forwards native map scanning state notifications to an observer </summary>
	internal unsafe class MapScanningObservable : SignalLinkSubscription
	{
		/// <summary>
		/// The new modifier hides the base Binder; this one adapts the signal callbacks to the
		/// IObserver methods.
		/// </summary>
		private new class Binder
		{
			private OnNextDelegate m_onNext;
			private IObserver<Galsafen.Acquisition.IMapScanningState> m_observer;

			public Binder(OnNextDelegate onNext, IObserver<Galsafen.Acquisition.IMapScanningState> observer)
			{
				m_onNext = onNext;
				m_observer = observer;
			}

			public void OnNext(acq.MapScanningState* state)
			{
				// The observer and the raw state pointer go to the caller's delegate, which
				// decides how to turn the state into an IMapScanningState.
				m_onNext(m_observer, state);
			}

			public void OnCompleted()
			{
				m_observer.OnCompleted();
			}

			public void OnError(Exception exc)
			{
				m_observer.OnError(exc);
			}
		}

		public delegate void OnNextDelegate(IObserver<Galsafen.Acquisition.IMapScanningState> observer, acq.MapScanningState* state);

		public MapScanningObservable(IObserver<Galsafen.Acquisition.IMapScanningState> observer, NativeLayouts.NativeBlock64_15* provider, OnNextDelegate deleg)
		{
			Binder binder = new Binder(deleg, observer);
			// The lambda casts the data pointer to the map scanning state and ignores count; the
			// binder's OnCompleted and OnError become the completion and error callbacks.
			Link(provider, (data, count) => binder.OnNext((acq.MapScanningState*)data), binder.OnCompleted, binder.OnError);
		}
	}
}
