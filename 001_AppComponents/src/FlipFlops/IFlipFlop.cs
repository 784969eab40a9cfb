/*
 * Switch logic with a separate label, description and icon for its on and off states, plus a
 * shortcut key; the generic form ties a flip-flop to a type parameter.
 */
using AppComponents.Switches;
using System.Windows;
using Xv.Commands;

namespace AppComponents.FlipFlops
{
    public interface IFlipFlop : ISwitchLogic
    {
        string OnLabel { get; }
        string OnDescription { get; }
        string OnIconName { get; }
        string OffLabel { get; }
        string OffDescription { get; }
        string OffIconName { get; }
        IShortcutKey ShortcutKey { get; }
    }
}

namespace AppComponents.FlipFlops
{
    public interface IFlipFlop<T> : IFlipFlop
    {
    }
}
