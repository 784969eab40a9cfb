/*
 * Wraps each handler in a generic XvSwitch and registers it in the SimpleInjector container as a
 * singleton ISwitch of its switch type. One ResourceManager over the assembly resources serves all
 * registrations. CreateXvSwitch works out the switch type and fills in the display texts and icon,
 * and RegisterSwitch then registers the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

using SimpleInjector;

using Xv.Commands;



namespace AppComponents.Switches
{
    internal static class XvSwitchRegistrar
    {
        #region Public interface

        public static void RegisterSwitches(IReadOnlyList<IXvSwitch> switches, Container container) {
            var resourceManager = new ResourceManager( "AppComponents.Properties.Resources", typeof( XvSwitchRegistrar ).Assembly );
            foreach ( var switcher in switches ) {
                RegisterSwitch( switcher, container, resourceManager );
            }
        }

        #endregion



        #region Auxiliaries

        private static (XvSwitch, Type) CreateXvSwitch(IXvSwitch handler, ResourceManager resourceManager) {
            Type switchType;
            // For a generic handler, the first type argument is the switch type; otherwise it is
            // the one interface that itself extends IXvSwitch, and Single throws if there is none
            // or more than one.
            if ( handler.GetType().IsGenericType ) {
                switchType = handler.GetType().GetGenericArguments()[ 0 ];
            }
            else {
                switchType = handler.GetType().GetInterfaces()
                    .Single( i => i.GetInterfaces().Contains( typeof( IXvSwitch ) ) );
            }

            // Drops the first character of the type name; for example, ISave gives Save, which
            // forms the resource keys SaveTip and SaveCommand and the icon key.
            string switchTypeName = switchType.Name.Substring( 1 );
            XvSwitch result =
                (XvSwitch)Activator.CreateInstance( typeof( XvSwitch<> ).MakeGenericType( switchType ), handler );

            // Set description and label from the asset translation or IXvSwitch settings.
            result.Description = resourceManager.GetString( switchTypeName + "Tip" ) ?? handler.GetDescription();
            // A missing resource string yields null, so the handler's own label is used instead.
            result.Label = resourceManager.GetString( switchTypeName + "Command" ) ?? handler.GetLabel();

            if ( SwitchIcons.Names.TryGetValue( switchTypeName ?? "", out var iconName ) ) {
                result.IconName = iconName;
            }

            return (result, switchType);
        }


        private static void RegisterSwitch(IXvSwitch switcher, Container container, ResourceManager resourceManager) {
            var (xvSwitch, switchType) = CreateXvSwitch( switcher, resourceManager );

            // The prebuilt instance is returned for every resolve of ISwitch<switchType>.
            container.Register(
                typeof( ISwitch<> ).MakeGenericType( switchType ),
                () => xvSwitch,
                Lifestyle.Singleton );
        }

        #endregion
    }
}
