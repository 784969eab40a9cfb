/*
 * Resolves command infos, flip-flops and switches from a SimpleInjector container. Callers look up
 * command wrappers by type without holding the container themselves.
 */
using System;
using System.Linq;
using AppComponents.FlipFlops;
using AppComponents.Switches;
using SimpleInjector;
using Xv.Commands;

namespace AppComponents.Commands
{
	public class CommandSupplier : ICommandSupplier
	{
		private readonly Container _container;

		public CommandSupplier(Container container)
		{
			_container = container ?? throw new ArgumentNullException(nameof(container));
		}

		public ICommandInfo<T> GetCommandInfo<T>()
			where T : IXvCommand
		{
			return _container.GetInstance<ICommandInfo<T>>();
		}

		public ICommandInfo GetCommandInfo(Type type)
		{
			// Returns null rather than throwing when the resolved instance is not an ICommandInfo.
			return _container.GetInstance(type) as ICommandInfo;
		}

		public ICommandInfo GetCommandInfoFromHandler(IXvCommandHandler handler)
		{
			// Finds the command interface the same way the registrar does: the one interface of
			// the created command that itself extends IXvCommand. Single throws if there are zero
			// or several.
			var commandInterfaceType = handler.CreateCommand().GetType().GetInterfaces().Single(i => i.GetInterfaces().Contains(typeof(IXvCommand)));
			return _container.GetInstance(typeof(ICommandInfo<>).MakeGenericType(commandInterfaceType)) as ICommandInfo;
		}

		public IFlipFlop<T> GetFlipFlop<T>()
			where T : IXvFlipFlop
		{
			return _container.GetInstance<IFlipFlop<T>>();
		}

		public ISwitch<T> GetSwitch<T>()
			where T : IXvSwitch
		{
			return _container.GetInstance<ISwitch<T>>();
		}
	}
}
