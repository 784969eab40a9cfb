/*
 * Image style presets: an availability stream, command logic for defining a user preset, and an
 * awaitable setter taking a Galsafen.Acquisition preset.
 */
using System;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Commands;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public interface IImageStylePreset
    {
        IObservable<bool> IsAvailable { get; }
        ICommandLogic<object> DefineUserImageStylePresetCommand { get; }
        Task SetImageStylePresetAsync(Galsafen.Acquisition.ImageStylePreset preset);
    }
}
