/*
 * Switch logic carries the state and execution streams, validity, type, and awaitable on/off and
 * continuous switching; ISwitch adds display text, icon and shortcut, and ISwitch<T> adds no
 * members.
 */
using System;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.Switches
{
    public interface ISwitchLogic
    {
        IObservable<Task> Executions { get; }
        bool IsValid { get; }
        IObservable<SwitchState> States { get; }
        Type SwitchType { get; }
        Task SwitchAsync(bool toOn);
        Task SwitchOnContinuousAsync();
    }

    public interface ISwitch : ISwitchLogic
    {
        string Description { get; }
        string IconName { get; }
        string Label { get; }
        IShortcutKey ShortcutKey { get; }
    }

    public interface ISwitch<T> : ISwitch
    {
    }
}
