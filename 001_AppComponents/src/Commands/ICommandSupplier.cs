/*
 * Looks up command infos by type, by generic type or by handler, and looks up flip-flops and
 * switches by their Xv type; each generic lookup accepts only types that implement the matching Xv
 * interface.
 */
using AppComponents.FlipFlops;
using AppComponents.Switches;
using System;
using Xv.Commands;

namespace AppComponents.Commands
{
    public interface ICommandSupplier
    {
        ICommandInfo GetCommandInfo(Type type);
        ICommandInfo<T> GetCommandInfo<T>() where T : IXvCommand;
        ICommandInfo GetCommandInfoFromHandler(IXvCommandHandler handler);
        IFlipFlop<T> GetFlipFlop<T>() where T : IXvFlipFlop;
        ISwitch<T> GetSwitch<T>() where T : IXvSwitch;
    }
}
