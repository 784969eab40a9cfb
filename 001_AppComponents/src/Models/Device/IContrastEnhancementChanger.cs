/*
 * Contrast enhancement: its state stream can carry null, while the awaitable setter needs a
 * concrete state.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IContrastEnhancementChanger
    {
        IObservable<ContrastEnhancementState?> States { get; }
        Task SetStateAsync(ContrastEnhancementState state);
    }
}
