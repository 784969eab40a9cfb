namespace AppComponents.Redux
{
    /// <summary>
    /// This generic class defines an action handler that can handle actions
    /// that inherit from <c>IAction</c>.
    /// </summary>
    public class ReduxActionHandler<TStore, TState> : IActionHandler<IAction>
        where TStore : IReduxStore<TState>
        where TState : class
    {
        #region ReduxActionHandler Members

        public ReduxActionHandler(TStore store) {
            _store = store;
        }


        public void Handle(IAction action) {
            var store = _store;
            store.Dispatch( action );
        }

        #endregion



        #region Private fields
        readonly TStore _store;

        #endregion

    }
}
