/*
 * Turns each IXvFlipFlop handler into an XvFlipFlop and registers it as a singleton IFlipFlop
 * closed over the handler's switch type. For every handler it works out the switch type and
 * derives a command name from it. It then fills tooltips and labels from the assembly's string
 * resources, falling back to the handler's own texts, and picks icon names from FlipFlopIcons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Resources;
using AppComponents.Extensions;
using SimpleInjector;
using Xv.Commands;

namespace AppComponents.FlipFlops
{
    /// <summary>Registers each IXvFlipFlop as a singleton IFlipFlop of its switch type.</summary>
    internal static class XvFlipFlopRegistrar
    {
        public static void RegisterFlipFlops(IReadOnlyList<IXvFlipFlop> flipFlops, Container container)
        {
            // One resource manager is shared across all handlers, and GetString returns null for a
            // missing key, which the fallbacks below rely on.
            var resourceManager = new ResourceManager("AppComponents.Properties.Resources", typeof(XvFlipFlopRegistrar).Assembly);
            foreach (var flipFlop in flipFlops)
                RegisterFlipFlop(flipFlop, container, resourceManager);
        }

        private static (XvFlipFlop xvFlipFlop, Type switchType) CreateXvFlipFlop(IXvFlipFlop handler, ResourceManager resourceManager)
        {

            // Determine the switch type: the handler's generic argument, or the interface deriving from IXvFlipFlop.
            Type switchType = null;
            if (handler.GetType().IsGenericType)
            {
                switchType = handler.GetType().GetGenericArguments()[0];
            }
            else
            {
                // Single throws if none, or more than one, of the handler type's interfaces
                // derives from IXvFlipFlop.
                switchType = handler.GetType().GetInterfaces().Single(i => i.GetInterfaces().Contains(typeof(IXvFlipFlop)));
            }
            
            // command name in handler interface is preceded by '_', remove it
            var commandName = switchType.Name.Substring(1);

            // The command name drops only the first character, so a switch type named _Lamp gives
            // Lamp and resource keys such as Lamp_OnTip and Lamp_OffCommand. The flip-flop is then
            // created closed over the switch type, with the handler as its argument.
            var xvFlipFlop = (XvFlipFlop)Activator.CreateInstance(typeof(XvFlipFlop<>).MakeGenericType(switchType), handler);

            // tooltips
            xvFlipFlop.OnDescription = resourceManager.GetString(commandName + "_OnTip") ?? handler.GetDescription(Switch.On);
            xvFlipFlop.OffDescription = resourceManager.GetString(commandName + "_OffTip") ?? handler.GetDescription(Switch.Off);

            // labels
            xvFlipFlop.OnLabel = resourceManager.GetString(commandName + "_OnCommand") ?? handler.GetLabel(Switch.On);
            xvFlipFlop.OffLabel = resourceManager.GetString(commandName + "_OffCommand") ?? handler.GetLabel(Switch.Off);

            // icons
            if (FlipFlopIcons.Names.TryGetValue(commandName + "_On", out var onIconName))
            {
                xvFlipFlop.OnIconName = onIconName;
            }
            if (FlipFlopIcons.Names.TryGetValue(commandName + "_Off", out var offIconName))
            {
                xvFlipFlop.OffIconName = offIconName;
            }
            else
            {
                // Without a dedicated off icon the on icon is reused, and that is itself left
                // unset if no on icon was found either.
                xvFlipFlop.OffIconName = xvFlipFlop.OnIconName;

            }

            return (xvFlipFlop, switchType);
        }

        private static void RegisterFlipFlop(IXvFlipFlop flipFlop, Container container, ResourceManager resourceManager)
        {
            (var xvFlipFlop, var switchType) = CreateXvFlipFlop(flipFlop, resourceManager);
            // The lambda returns the same prebuilt object each time. A second handler with the
            // same switch type would register the same service type again, which SimpleInjector
            // rejects unless overriding is enabled.
            container.Register(typeof(IFlipFlop<>).MakeGenericType(switchType), () => xvFlipFlop, Lifestyle.Singleton);
        }
    }
}
