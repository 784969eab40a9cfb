/*
 * Live and snapshot control: streams states, exposes saving settings for snapshots and movies with
 * setters for their destinations, and triggers a snapshot.
 */
using Galsafen.Acquisition;
using System;

namespace AppComponents.Models.Acquisition
{
    public interface ILiveSnap
    {
        IObservable<LiveSnapState> States { get; }
        ISavingSettings SnapShotSavingSettings { get; }
        ISavingSettings MovieSavingSettings { get; }

        void SetSnapShotSavingDestination(SavingDestination destination);
        void SetMovieSavingDestination(SavingDestination destination);
        void PerformSnapshot();
    }
}
