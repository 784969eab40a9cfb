using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.Commands
{
    // Existing xv commands need to adhere to certain rules and expected behavior,
    // which is not icommand conform...
    internal sealed class XvCommandLogic : ICommandLogic<IXvCommand>, IDisposable
    {
        private readonly SerialDisposable _subscription = new SerialDisposable();
        private IXvCommandHandler _xvCommandHandler;
        private readonly BehaviorSubject<CommandState> _states = new BehaviorSubject<CommandState>(new CommandState(false, false));

        public void Dispose()
        {
            _subscription.Dispose();
            _states.Dispose();
        }

        /// <summary>
        /// returns the xv command type
        /// </summary>
        public Type CommandType { get; } = typeof(IXvCommand);

        /// <summary>
        /// returns the connected IXvCommandHandler's executions
        /// </summary>
        public IObservable<Task> Executions { get; private set; }

        /// <summary>
        /// returns always true.
        /// </summary>
        public bool IsValid { get; } = true;

        public IObservable<CommandState> States => _states;

        internal IDisposable ConnectTo(IXvCommandHandler xvCommandHandler)
        {
            if (xvCommandHandler == null) throw new ArgumentNullException(nameof(xvCommandHandler));
            _subscription.Disposable = null; // dispose previous
            _xvCommandHandler = xvCommandHandler;

            var disposable = _xvCommandHandler.Subscribe(s => _states.OnNext(s),
                e =>
                {
                    _subscription.Disposable = null; // dispose previous
                    _states.OnNext(new CommandState(false, false)); // set properties false as a default
                });

            _subscription.Disposable = Disposable.Create(disposable, s =>
                                                                    {
                                                                        s.Dispose();
                                                                        _xvCommandHandler = null;
                                                                        _states.OnNext(new CommandState(false, false)); // set properties false as a default
                                                                    });

            Executions = xvCommandHandler.Executions;
            return _subscription.Disposable;
        }

        public IXvCommand CreateCommand() => _xvCommandHandler.CreateCommand();

        /// <summary>
        /// Execute the existing command handler command.
        /// </summary>
        public Task HandleAsync(IXvCommand command) => _xvCommandHandler.HandleAsync(command);
    }
}
