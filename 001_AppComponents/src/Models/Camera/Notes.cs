/*
 * Thin wrapper over the notes camera parameter. IsAvailable follows whether the parameter exists,
 * Texts follows its current string value, and SetText writes a new string back. Both streams are
 * passed through unchanged.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Models.Common;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public sealed class Notes : INotes
    {
        private readonly ICameraParameterCollection _parameters;

        public Notes(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            IsAvailable = _parameters.Notes.IsExistings;
            Texts = parameters.Notes.Values;
        }

        public IObservable<bool> IsAvailable { get; }

        public IObservable<string> Texts { get; }

        public Task SetText(string text)
        {
            return _parameters.Notes.SetAsync(text);
        }
    }
}
