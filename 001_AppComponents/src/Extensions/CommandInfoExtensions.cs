/*
 * Wraps command infos, flip-flops and switches in decorators chosen by the requested interface
 * type TI. Each decorator is built by reflection as a generic type closed over the backend's
 * command or switch type, and is constructed with the backend. It is returned twice: as the
 * interface the rest of the app consumes, and as TI so the caller can configure the override. The
 * overloads taking an Action run that configuration before returning the decorated object.
 */
using System;
using AppComponents.Commands;
using AppComponents.Commands.Decorators;
using AppComponents.FlipFlops;
using AppComponents.FlipFlops.Decorators;
using AppComponents.Switches;
using AppComponents.Switches.Decorators;

namespace AppComponents.Extensions
{
    public static class CommandInfoExtensions
    {
        public static (ICommandInfo decorated, TI decorator) DecorateWith<TI>(this ICommandInfo backend) where TI : class
        {
            // Exact-type checks come first for the non-generic interfaces. The generic ones are
            // matched on their open definition, so any IOverrideCreateCommand<X> selects the
            // create-command decorator whatever X is.
            if (typeof(TI) == typeof(IOverrideCommandInfoStates))
            {
                // The decorator is closed over backend.CommandType and gets backend as its only
                // constructor argument. For example, a command type FooCommand yields an
                // OverrideCommandInfoStatesDecorator<FooCommand> wrapping backend.
                var instance = (ICommandInfo)Activator.CreateInstance(typeof(OverrideCommandInfoStatesDecorator<>).MakeGenericType(backend.CommandType), backend);
                return (instance, (TI)instance);
            }
            else if (typeof(TI) == typeof(IOverrideCommandInfoProperties))
            {
                var instance = (ICommandInfo)Activator.CreateInstance(typeof(OverrideCommandInfoProperties<>).MakeGenericType(backend.CommandType), backend);
                return (instance, (TI)instance);
            }
            else if (typeof(TI).GetGenericTypeDefinition() == typeof(IOverrideCreateCommand<>))
            {
                var instance = (ICommandInfo)Activator.CreateInstance(typeof(OverrideCreateCommandDecorator<>).MakeGenericType(backend.CommandType), backend);
                return (instance, (TI)instance);
            }
            else if (typeof(TI).GetGenericTypeDefinition() == typeof(IOverrideCommandInfoHandleAsync<>))
            {
                var instance = (ICommandInfo)Activator.CreateInstance(typeof(OverrideCommandInfoHandleAsync<>).MakeGenericType(backend.CommandType), backend);
                return (instance, (TI)instance);
            }
            else
            {
                // Any TI not listed above ends here, so supporting a new decorator means adding a
                // branch.
                throw new ArgumentException("unknown decorator type");
            }
        }

        public static ICommandInfo DecorateWith<TI>(this ICommandInfo backend, Action<TI> configureDecoration) where TI : class
        {
            (var instance, var decorator) = DecorateWith<TI>(backend);
            // Configuration runs on the same object that is returned, so overrides are in place
            // before anyone else sees the decorated instance.
            configureDecoration(decorator);
            return instance;
        }

        public static (IFlipFlop decorated, TI decorator) DecorateWith<TI>(this IFlipFlop backend) where TI : class
        {
            if (typeof(TI) == typeof(IOverrideFlipFlopStates))
            {
                // Flip-flop decorators are closed over SwitchType rather than a command type.
                var instance = (IFlipFlop)Activator.CreateInstance(typeof(OverrideFlipFlopStatesDecorator<>).MakeGenericType(backend.SwitchType), backend);
                return (instance, (TI)instance);
            }
            else
            {
                throw new ArgumentException("unknown decorator type");
            }
        }

        public static IFlipFlop DecorateWith<TI>(this IFlipFlop backend, Action<TI> configureDecoration) where TI : class
        {
            (var instance, var decorator) = DecorateWith<TI>(backend);
            configureDecoration(decorator);
            return instance;
        }

        public static (ISwitch decorated, TI decorator) DecorateWith<TI>(this ISwitch backend) where TI : class
        {
            if (typeof(TI) == typeof(IOverrideSwitchStates))
            {
                var instance = (ISwitch)Activator.CreateInstance(typeof(OverrideSwitchStatesDecorator<>).MakeGenericType(backend.SwitchType), backend);
                return (instance, (TI)instance);
            }
            else if (typeof(TI) == typeof(IOverrideSwitchProperties))
            {
                // IOverrideSwitchProperties is served by the icon-name decorator.
                var instance = (ISwitch)Activator.CreateInstance(typeof(OverrideSwitchIconNameDecorator<>).MakeGenericType(backend.SwitchType), backend);
                return (instance, (TI)instance);
            }
            else
            {
                throw new ArgumentException("unknown decorator type");
            }
        }

        public static ISwitch DecorateWith<TI>(this ISwitch backend, Action<TI> configureDecoration) where TI : class
        {
            (var instance, var decorator) = DecorateWith<TI>(backend);
            configureDecoration(decorator);
            return instance;
        }
    }
}
