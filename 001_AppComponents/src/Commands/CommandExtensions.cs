/*
 * Resolves each command type through the supplier and keeps, in argument order, only infos whose
 * IsValid is true.
 */
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Commands
{
    public static class CommandExtensions
    {
        public static List<ICommandInfo> AddCommandsToListIfValid(this ICommandSupplier commandSupplier, params System.Type[] commandTypes)
            => commandTypes.Select(commandType => commandSupplier.GetCommandInfo(commandType)).Where(cmd => cmd.IsValid).ToList();
    }
}
