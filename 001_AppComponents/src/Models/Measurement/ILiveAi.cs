/*
 * Live AI state and results as streams, with setters for whole-layer and per-result visibility by
 * index; the two enums declare no members.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.Models.Measurement
{
    public interface ILiveAi
    {
        IObservable<LiveAiState> States { get; }
    }

    public interface ILiveAiResults
    {
        IObservable<IReadOnlyList<LiveAiResult>> Results { get; }
        IObservable<LiveAiResultState> States { get; }
        void SetLayerVisibility(bool visible);
        void SetResultVisibility(int index, bool visible);
    }

    public enum ELiveAiLayerType
    {
    }

    public enum ELiveAiLiveState
    {
    }
}
