/*
 * Declares a model whose only contract is raising property change notifications.
 */
using System.ComponentModel;

namespace Acq
{
    public interface IMacroImageModel : INotifyPropertyChanged
    {
    }
}
