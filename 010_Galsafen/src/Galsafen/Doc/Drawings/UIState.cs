/*
 * Wraps a native doc.drawings.UIState pointer obtained through Module1.atz and publishes
 * SelectionElementsChanged as an IObservable of ISelection. Observers are tracked as
 * SelectionElementsChangedObservableAdapter entries in a set guarded by m_signalSync, and
 * Unsubscribe removes and disposes them. The finalizer, Dispose(false) and Dispose(true) via
 * Destroy all pass the pointer to Module1.aub and null the field.
 */
using System;
using System.Collections.Generic;
namespace Galsafen.Doc.Drawings
{
public partial class UIState : IUIState, IDisposable
{
private unsafe global::doc.drawings.UIState* m_pNativeInstance;

//! Finalizes an instance of the <see cref="UIState"/> class.
unsafe ~UIState()
{
// Releases directly instead of calling Dispose(false); the effect matches ReleaseNativeInstance.
global::Module1.aub(m_pNativeInstance);
m_pNativeInstance = null;
GC.KeepAlive(this);
}

//! Releases all resources used by this instance of the @ref Galsafen::Doc::Drawings::UIState object.
public void Dispose()
{
this.Dispose(true);
GC.SuppressFinalize(this);
}

/*!
Initializes a new instance around the given native instance.

@param [in] A_0 Pointer to the native Doc.Drawings UIState instance.
*/
public unsafe UIState(IntPtr A_0) {
    m_pNativeInstance = global::Module1.atz((global::doc.drawings.UIState*)A_0.ToPointer());
    // The lock object and adapter set must exist before any subscription can reach Unsubscribe.
    m_signalSync = new object();
    m_SelectionElementsChangedObserverAdapter = new HashSet<SelectionElementsChangedObservableAdapter>();
    global::System.GC.KeepAlive(this);
}

public virtual unsafe global::Galsafen.Doc.Drawings.ISelection InteractiveSelection {
    get {
        // Each read asks the engine for this state's selection and wraps a copy of it, so every
        // read returns a separate IDisposable wrapper.
        global::img.vector.Selection* selection = global::Module1.UIState_InteractiveSelection(m_pNativeInstance);
        try {
            return new global::Galsafen.Doc.Drawings.Selection(new System.IntPtr(selection));
        } finally {
            global::img.vector.Selection.Destroy(selection);
        }
    }
}

public virtual unsafe global::Galsafen.Doc.Drawings.IApi CreateApi() {
    global::doc.drawings.Api* api = global::Module1.UIState_CreateApi(m_pNativeInstance);
    try {
        return new global::Galsafen.Doc.Drawings.Api(new System.IntPtr(api));
    } finally {
        global::Module1.afk(api);
    }
}

public virtual global::System.IObservable<global::Galsafen.Doc.Drawings.ISelection> SelectionElementsChanged {
    get {
        // Builds a new adapter per read, holding Subscribe as its callback.
        return new bridge.ObservablePropertyAdapter<global::Galsafen.Doc.Drawings.ISelection>(new bridge.ObservablePropertyAdapter<global::Galsafen.Doc.Drawings.ISelection>.SubscribeToObservable(Subscribe));
    }
}

private unsafe System.IDisposable Subscribe(System.IObserver<global::Galsafen.Doc.Drawings.ISelection> A_0) {
    using (new msclr.@lock(m_signalSync)) {
        if (m_SelectionElementsChangedObserverAdapter.Count == 0)
            OnLinkAdded(m_pNativeInstance);
        SelectionElementsChangedObservableAdapter adapter = new SelectionElementsChangedObservableAdapter(A_0, (global::std.hw*)m_pNativeInstance, OnSelectionElementsChangedNext);
        m_SelectionElementsChangedObserverAdapter.Add(adapter);
        return new bridge.Unsubscriber(() => Unsubscribe(adapter));
    }
}

private unsafe void OnSelectionElementsChangedNext(System.IObserver<global::Galsafen.Doc.Drawings.ISelection> A_0, global::img.vector.Selection* A_1) {
    A_0.OnNext(new global::Galsafen.Doc.Drawings.Selection(new System.IntPtr(A_1)));
    global::System.GC.KeepAlive(this);
}

private unsafe void OnLinkAdded(global::doc.drawings.UIState* A_0) {
}

private void OnLinkRemoved() {
}

private void Unsubscribe(SelectionElementsChangedObservableAdapter A_0) {
    using (new msclr.@lock(m_signalSync)) { 
        // OnLinkRemoved runs only when this call removed a present adapter and emptied the set; a
        // second Unsubscribe of the same adapter finds nothing to remove and skips it.
        if (m_SelectionElementsChangedObserverAdapter.Remove(A_0) && m_SelectionElementsChangedObserverAdapter.Count == 0)
            OnLinkRemoved();
        if(A_0 != null)  { 
            // Disposed even when it was not in the set, inside the lock.
            A_0.Dispose();
        }
    }
}

//! Returns the pointer to the native instance.
public unsafe global::System.IntPtr gen__get_native_object()
{
return new global::System.IntPtr(m_pNativeInstance);
}

//! Observer adapter linking a .NET observer to the native provider.
private class SelectionElementsChangedObservableAdapter : bridge.SelectionObserverLink
{

/*!
\brief Creates a new instance of @ref Galsafen::Doc::Drawings::UIState::SelectionElementsChangedObservableAdapter class.

@param [in] observer The .NET observer instance.
@param [in] provider The C++ provider instance.
@param [in] deleg The notification delegation instance.
*/
public unsafe SelectionElementsChangedObservableAdapter(System.IObserver<global::Galsafen.Doc.Drawings.ISelection> observer, global::std.hw* provider, global::bridge.SelectionObserverLink.OnNextDelegate deleg):
    base(observer, provider, deleg)
{}
}


/*!
\brief Disposes of a @ref Galsafen::Doc::Drawings::UIState instance.

\param [in] A_0 Explicit flag to explicitly tear-down the managed resources. Use true to
release all resources, false to only release unmanaged resources.
*/
[global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
this.Destroy();
}
else
{
ReleaseNativeInstance();
}
}

//! Internal destructor that's called on disposal.
private void Destroy()
{
ReleaseNativeInstance();
}
//! Releases the native instance; the finalization body.
private unsafe void ReleaseNativeInstance()
{
global::Module1.aub(m_pNativeInstance);
m_pNativeInstance = null;
GC.KeepAlive(this);
}

/// <summary>
/// Lock object serializing changes to the adapter set.
/// </summary>
private object m_signalSync;

/// <summary>
/// Adapters of current SelectionElementsChanged observers; the count reaching zero is what triggers
/// OnLinkRemoved.
/// </summary>
private global::System.Collections.Generic.HashSet<SelectionElementsChangedObservableAdapter> m_SelectionElementsChangedObserverAdapter;

}
}
