/*
 * Registers one command info per handler, under both ICommandInfo<X> and ICommandHandler<X> for
 * the handler's command interface X, then registers the supplier. Labels and tips come from the
 * assembly's resources when present, otherwise from the handler; icons come from a name table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using SimpleInjector;
using Xv.Commands;

namespace AppComponents.Commands
{
	internal static class XvCommandInfoRegistrar
	{
		public static void RegisterHandlers(IReadOnlyList<IXvCommandHandler> handlers, Container container)
		{
			var resourceManager = new ResourceManager("AppComponents.Properties.Resources", typeof(XvCommandInfoRegistrar).Assembly);
			foreach (var handler in handlers)
			{
				RegisterHandler(handler, container, resourceManager);
			}

			container.Register<ICommandSupplier, CommandSupplier>(Lifestyle.Singleton);
		}

		private static (XvCommandInfo commandInfo, Type commandInterface) CreateXvCommandInfo(IXvCommandHandler handler, ResourceManager resourceManager)
		{
			var commandInterfaceType = handler.CreateCommand().GetType().GetInterfaces().Single(i => i.GetInterfaces().Contains(typeof(IXvCommand)));
			// Drops the interface name's first character: IShowHelp gives ShowHelp, which keys the
			// resources ShowHelpTip and ShowHelpCommand and the icon lookup.
			var commandKey = commandInterfaceType.Name.Substring(1);
			// Built by reflection because the generic argument is known only at run time.
			var commandInfo = (XvCommandInfo)Activator.CreateInstance(typeof(XvCommandInfo<>).MakeGenericType(commandInterfaceType), handler);
			commandInfo.Description = resourceManager.GetString($"{commandKey}Tip") ?? handler.Description;
			commandInfo.Label = resourceManager.GetString($"{commandKey}Command") ?? handler.Label;
			if (CommandIcons.Names.TryGetValue(commandKey, out var icon))
			{
				commandInfo.IconName = icon;
			}

			return (commandInfo, commandInterfaceType);
		}

		private static void RegisterHandler(IXvCommandHandler handler, Container container, ResourceManager resourceManager)
		{
			var (info, commandInterfaceType) = CreateXvCommandInfo(handler, resourceManager);

			// Both service types resolve to this same singleton instance.
			container.Register(typeof(ICommandInfo<>).MakeGenericType(commandInterfaceType), () => info, Lifestyle.Singleton);
			container.Register(typeof(ICommandHandler<>).MakeGenericType(commandInterfaceType), () => info, Lifestyle.Singleton);
		}
	}
}
