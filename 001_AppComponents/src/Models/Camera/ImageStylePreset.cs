/*
 * Exposes the image style preset camera parameter to the UI: whether it exists, the active preset
 * with its discrete options, and a command for defining a user preset. The constructor takes the
 * streams and the command directly from the parameter collection. SetImageStylePresetAsync writes
 * a preset back to the same parameter. The class keeps no state apart from the collection
 * reference.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Commands;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public sealed class ImageStylePreset : IImageStylePreset
    {
        private readonly ICameraParameterCollection _parameters;

        public ImageStylePreset(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            IsAvailable = _parameters.ImageStylePreset.IsExistings;
            Presets = _parameters.ImageStylePreset.Changes;
            DefineUserImageStylePresetCommand = _parameters.DefineUserImageStylePreset;
        }

        public IObservable<bool> IsAvailable { get; }

        public IObservable<(Galsafen.Acquisition.ImageStylePreset active, Discrete<Galsafen.Acquisition.ImageStylePreset> options)> Presets { get; }

        public ICommandLogic<object> DefineUserImageStylePresetCommand { get; }

        public Task SetImageStylePresetAsync(Galsafen.Acquisition.ImageStylePreset preset)
        {
            return _parameters.ImageStylePreset.SetAsync(preset);
        }
    }
}
