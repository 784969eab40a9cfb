/*
 * Crop settings: position and size are write-only, changes come from a settable observable, and
 * the basic-unit choice and a restore are exposed.
 */
using System;
using Galsafen.Doc;

namespace AppComponents.Models.Imaging
{
    public interface ICrop
    {
        bool CanBasicUnit { get; }
        IObservable<ICropData> Changes { get; set; }
        double PositionX { set; }
        double PositionY { set; }
        double SizeX { set; }
        double SizeY { set; }
        string UnitTerm { get; }
        bool UseBasicUnit { get; set; }
        bool IsRestorePossible { get; }
        void PerformRestore();
    }
}
