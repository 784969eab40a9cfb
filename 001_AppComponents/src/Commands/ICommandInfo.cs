/*
 * Command descriptions split into logic (command type, validity and a state stream) and
 * presentation (label, description, icon and shortcut). The generic forms add a typed handler, so
 * an ICommandInfo<T> can both describe and execute commands of T.
 */
using System;
using System.Windows;
using ValueTuple2 = System.ValueTuple<int, int>;
using Xv.Commands;

namespace AppComponents.Commands
{
    public interface ICommandInfo : ICommandLogic
    {
        string Label { get; }
        string Description { get; }
        string IconName { get; }
        IShortcutKey ShortcutKey { get; }
    }

    public interface ICommandLogic
    {
        Type CommandType { get; }
        bool IsValid { get; }
        IObservable<CommandState> States { get; }
    }
}

namespace AppComponents.Commands
{
    public interface ICommandLogic<TCommand> : ICommandLogic, ICommandHandler<TCommand>
    {
    }

    public interface ICommandInfo<TCommand> : ICommandInfo, ICommandLogic<TCommand>
    {
    }
}
