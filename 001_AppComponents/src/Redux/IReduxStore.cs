/*
 * Stores dispatch actions; since TAction is in, an IActionHandler<IAction> also fits any specific
 * action's handler slot.
 */
namespace AppComponents.Redux
{
    public interface IAction
    {
    }

    public interface IActionHandler<in TAction> where TAction : IAction
    {
        void Handle(TAction action);
    }

    public interface IReduxStore<TState> where TState : class
    {
        void Dispatch(IAction action);
    }
}
