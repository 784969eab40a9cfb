/*
 * Publishes IParticleCountInfo snapshots to subscribers as an observable sequence.
 */
using System;

namespace Galsafen.Part
{
    public interface IResultManager
    {
        IObservable<IParticleCountInfo> ParticleCountInfo { get; }
    }
}
