using System;
using System.Runtime.ExceptionServices;

namespace bridge
{
	namespace bh
	{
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

		private void ReleaseNativeLink()
		{
			NativeMethods.ReleaseNativeSignalLink(m_nativeLink);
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

		public delegate void CompleteDelegate();
	}

	/// <summary> Owns a native map scanning signal connection and releases it on dispose </summary>
	internal unsafe class SignalLinkSubscription : IDisposable
	{
		public be.MapScanningCallbacks.Delegate m_delegate;
		public CompleteDelegate m_compDeleg;
		public be.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
		public be.NativeSignalLinkHandle* m_nativeLink;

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
				Exception exception = NativeMethods.ToManagedException(eptr);
				handler(exception);
			}
		}

		public delegate void CompleteDelegate();
	}

	/// <summary> Forwards native map scanning state notifications to an observer </summary>
	internal unsafe class MapScanningObservable : SignalLinkSubscription
	{
		private new class Binder
		{
			private OnNextDelegate m_onNext;
			private IObserver<Galsafen.Acquisition.IMapScanningState> m_observer;

			public Binder(OnNextDelegate onNext, IObserver<Galsafen.Acquisition.IMapScanningState> observer)
			{
				m_onNext = onNext;
				m_observer = observer;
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
	}
}
