/*
 * Two template interfaces pairing an observable state stream with an awaitable setter, one
 * integer-based and one using SomeState.
 */
using System;
using System.Threading.Tasks;

namespace AppComponents.Util
{
    public interface IManagedInterfaceTemplate
    {
        IObservable<int> States { get; }
        Task SetCurrentStateAsync(int state);
    }

    public interface IModelTemplate
    {
        IObservable<SomeState> States { get; }
        Task DoSomethingWithInteger(int value);
    }
}
