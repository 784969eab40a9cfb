/*
 * Handler contract: it creates a command, handles it asynchronously, and publishes the tasks of
 * its executions.
 */
using Xv.Commands;
using System;
using System.Threading.Tasks;

namespace AppComponents.Commands
{
    public interface ICommandHandler<TCommand>
    {
        IObservable<Task> Executions { get; }
        Task HandleAsync(TCommand command);
        TCommand CreateCommand();
    }
}
