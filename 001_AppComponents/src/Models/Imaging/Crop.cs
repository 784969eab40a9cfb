/*
 * Passes crop settings straight to a crop controller: the position and size setters forward to it,
 * and the unit and restore members read its state on each access.
 */
using System;
using System.Reactive.Linq;
using Galsafen.Doc;

namespace AppComponents.Models.Imaging
{
    public class Crop : ICrop
    {
        private readonly ICropController _cropController;

        public Crop(ICropController cropController)
        {
            _cropController = cropController ?? throw new ArgumentNullException(nameof(cropController));
            // Consecutive equal crop data, judged by the default equality comparer, is published
            // only once.
            Changes = _cropController.CropData.DistinctUntilChanged();
        }

        /// <summary>
        /// Basic units are offered only when the controller reports a valid calibration.
        /// </summary>
        public bool CanBasicUnit => _cropController.CalibrationOk;

        public IObservable<ICropData> Changes { get; set; }

        public double PositionX
        {
            set => _cropController.PositionX = value;
        }

        public double PositionY
        {
            set => _cropController.PositionY = value;
        }

        public double SizeX
        {
            set => _cropController.SizeX = value;
        }
        
        public double SizeY
        {
            set => _cropController.SizeY = value;
        }

        public string UnitTerm => _cropController.UnitLocalizedString;

        public bool UseBasicUnit
        {
            get => _cropController.UseCalibration;
            set => _cropController.UseCalibration = value;
        }

        /// <summary>
        /// Read from the controller on each access.
        /// </summary>
        public bool IsRestorePossible => _cropController.RestorePossible;

        public void PerformRestore()
        {
            _cropController.PerformRestore();
        }
    }
}
