/*
 * Models the sub-array settings: the enable flag, the rectangle, the apply-to-live flag, and the
 * largest frame size allowed by the current snap mode. Most streams pass straight through from
 * camera parameters, and the three setters write straight back to them. MaxFrameSizes comes from
 * looking up the current snap mode in the snap mode definitions.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using AppComponents.CameraParameters;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public sealed class SubArray : ISubArray
    {
        private readonly ICameraParameterCollection _parameters;

        public SubArray(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            // The feature is offered while either the rectangle parameter or the enable parameter
            // exists.
            IsAvailable = Observable.CombineLatest(_parameters.SubArray.IsExistings, _parameters.SubArrayIsEnabled.IsExistings, (a, b) => a || b);
            IsEnables = _parameters.SubArrayIsEnabled.Values;
            Rectangles = _parameters.SubArray.Values;
            ApplyToLives = _parameters.SubArrayApplyToLiveIsEnabled.Values;
            // DistinctUntilChanged drops consecutive definition and value pairs that compare
            // equal, so the lookup runs again only on a change.
            MaxFrameSizes = _parameters.SnapMode.Definitions.CombineLatest(_parameters.SnapMode.Values, (definitions, values) => (definitions, values)).DistinctUntilChanged().Select(result =>
            {
                // Takes the frame size of the first info whose key equals the current snap mode.
                // When none matches, the default value of the frame size type is used.
                var frameSize = result.definitions.Infos.Where(info => info.Item1 == result.values).Select(a => a.Item2.FrameSize).FirstOrDefault();
                return new SubarrayMaxFrameSize(frameSize.Width, frameSize.Height);
            });
        }
        
        public IObservable<bool> IsEnables { get; }

        public IObservable<bool> IsAvailable { get; }

        public IObservable<bool> ApplyToLives { get; }

        public IObservable<Int32Rect> Rectangles { get; }

        public IObservable<SubarrayMaxFrameSize> MaxFrameSizes { get; }

        public Task SetEnabled(bool enabled)
        {
            return _parameters.SubArrayIsEnabled.SetAsync(enabled);
        }

        public Task SetApplyToLive(bool enabled)
        {
            return _parameters.SubArrayApplyToLiveIsEnabled.SetAsync(enabled);
        }

        public Task SetRectangle(Int32Rect rectangle)
        {
            return _parameters.SubArray.SetAsync(rectangle);
        }
    }
}
