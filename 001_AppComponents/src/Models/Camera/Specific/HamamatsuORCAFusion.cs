/*
 * Groups two camera-specific parameters, pixel clock and hot pixel correction, for one panel.
 * IsAvailables is true while at least one of them exists, so the panel can show even when only one
 * parameter does. The value and option streams pass through unchanged, and the setters write
 * straight to the parameters.
 */
using AppComponents.CameraParameters;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera.Specific
{
    public sealed class HamamatsuORCAFusion : IHamamatsuORCAFusion
    {
        private readonly ICameraParameterCollection _parameters;
        public HamamatsuORCAFusion(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            // CombineLatest emits only after both existence streams have emitted at least once.
            IsAvailables = _parameters.PixelClock.IsExistings.CombineLatest(_parameters.HotPixelCorrection.IsExistings, (a, b) => a || b);
            PixelClocks = _parameters.PixelClock.Changes;
            HotPixelCorrections = _parameters.HotPixelCorrection.Changes;
        }

        public IObservable<bool> IsAvailables { get; }

        public IObservable<(double value, Discrete<double, string> options)> PixelClocks { get; }

        public IObservable<(int value, Discrete<int, string> options)> HotPixelCorrections { get; }

        public Task SetHotPixelCorrection(int pixelCorrection)
        {
            return _parameters.HotPixelCorrection.SetAsync(pixelCorrection);
        }

        public Task SetPixelClock(double pixelClock)
        {
            return _parameters.PixelClock.SetAsync(pixelClock);
        }
    }
}
