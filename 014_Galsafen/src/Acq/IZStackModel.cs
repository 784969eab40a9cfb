/*
 * Declares a model offering only property change notifications and no members of its own.
 */
using System.ComponentModel;

namespace Acq
{
    public interface IZStackModel : INotifyPropertyChanged
    {
    }
}
