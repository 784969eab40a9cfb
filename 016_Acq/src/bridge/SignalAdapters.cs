/*
 * Native callback types of the signal links, the adapter bases that link one observer (or one
 * property-changed handler) to a native signal, and the token that unsubscribes an adapter.
 * A native signal calls back with a pointer to its value and a count (see stubs/native/acqengine).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace bridge
{
    namespace bd
    {
        internal class SignalLinkDelegates
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public unsafe delegate void Delegate(void* data, int count);
        }
    }

    namespace bg
    {
        internal class SignalBindingDelegates
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public unsafe delegate void Delegate(void* data, int count);
        }
    }

    namespace bh
    {
        internal class SignalCallbacks
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public unsafe delegate void Delegate(void* data, int count);
        }
    }

    namespace be
    {
        internal class MapScanningCallbacks
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public unsafe delegate void Delegate(void* data, int count);
        }
    }

    internal class Signals
    {
        internal class PropertyChangedSignal
        {
            public delegate void Delegate(PropertyChangedEventArgs args);
        }
    }

    internal class MacroImageSignals
    {
        internal class PropertyChangedProvider
        {
            public delegate void Delegate(PropertyChangedEventArgs args);
        }
    }

    /// <summary>Stage objects of a position list: the native value is an array of smart pointers.</summary>
    internal class StageObjectsObservableBase : NativeSignalLink
    {
        public unsafe delegate void OnNextDelegate(IObserver<IReadOnlyList<Acq.IStageObject>> observer, NativeLayouts.NativeBlock49* items, int count);

        public unsafe StageObjectsObservableBase(IObserver<IReadOnlyList<Acq.IStageObject>> observer, NativeLayouts.NativeBlock64_22* provider, OnNextDelegate deleg)
        {
            Link(provider, (data, count) => deleg(observer, (NativeLayouts.NativeBlock49*)data, count), observer.OnCompleted, observer.OnError);
        }
    }

    /// <summary>Selection of a position list: the native value is an array of stage-object ids.</summary>
    internal class SelectionObservableBase : NativeSignalLink
    {
        public delegate void OnNextDelegate(IObserver<IReadOnlyList<int>> observer, IReadOnlyList<int> ids);

        public unsafe SelectionObservableBase(IObserver<IReadOnlyList<int>> observer, NativeLayouts.NativeBlock64_21* provider, OnNextDelegate deleg)
        {
            Link(provider, (data, count) =>
            {
                int[] ids = new int[count];
                for (int i = 0; i < count; i++)
                    ids[i] = ((int*)data)[i];
                deleg(observer, ids);
            }, observer.OnCompleted, observer.OnError);
        }
    }

    /// <summary>Edition lock of a position list: the native value is one int flag.</summary>
    internal class EditionDisabledObservableBase : NativeSignalLink
    {
        public delegate void OnNextDelegate(IObserver<bool> observer, bool value);

        public unsafe EditionDisabledObservableBase(IObserver<bool> observer, NativeLayouts.NativeBlock64_16* provider, OnNextDelegate deleg)
        {
            Link(provider, (data, count) => deleg(observer, *(int*)data != 0), observer.OnCompleted, observer.OnError);
        }
    }

    /// <summary>Dimension of a rectangle: the native value is two doubles.</summary>
    internal class Vec2ObserverAdapter : NativeSignalLink
    {
        public unsafe delegate void OnNextDelegate(IObserver<Galsafen.Geo.IVec2> observer, double* xy);

        public unsafe Vec2ObserverAdapter(IObserver<Galsafen.Geo.IVec2> observer, NativeLayouts.NativeBlock64_20* provider, OnNextDelegate deleg)
        {
            Link(provider, (data, count) => deleg(observer, (double*)data), observer.OnCompleted, observer.OnError);
        }
    }

    /// <summary>Property-changed signal: the native value is the property name.</summary>
    internal class PropertyChangedSignalAdapter : NativeSignalLink
    {
        public unsafe PropertyChangedSignalAdapter(NativeLayouts.NativeBlock64_19* provider, Signals.PropertyChangedSignal.Delegate deleg)
        {
            m_delegate = (data, count) => deleg(new PropertyChangedEventArgs(Marshal.PtrToStringAnsi((IntPtr)data)));
            m_nativeLink = (bd.NativeSignalLinkHandle*)global::Module1.Connect(provider, m_delegate, null, null);
        }
    }

    /// <summary>Runs an unsubscribe action once.</summary>
    internal sealed class Unsubscriber : IDisposable
    {
        private Action m_unsubscribe;

        public Unsubscriber(Action unsubscribe)
        {
            m_unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            System.Threading.Interlocked.Exchange(ref m_unsubscribe, null)?.Invoke();
        }
    }
}

namespace Galsafen.Geo
{
    /// <summary>A two-dimensional vector, the value of a rectangle's dimension signal.</summary>
    public interface IVec2
    {
    }
}
