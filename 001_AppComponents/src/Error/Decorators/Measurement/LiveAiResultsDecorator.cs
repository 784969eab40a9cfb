/*
 * Wraps live AI results, passing the result and state streams and both visibility setters straight
 * to the backend with no error routing.
 */
using System;
using System.Collections.Generic;
using AppComponents.Models.Measurement;

namespace AppComponents.Error.Decorators.Measurement
{
    internal class LiveAiResultsDecorator : ILiveAiResults
    {
        private readonly ILiveAiResults _backend;



        public LiveAiResultsDecorator(ILiveAiResults liveAi)
        {
            _backend = liveAi ?? throw new ArgumentNullException(nameof(liveAi));
        }



        public IObservable<IReadOnlyList<LiveAiResult>> Results => _backend.Results;

        public IObservable<LiveAiResultState> States => _backend.States;



        public void SetLayerVisibility(bool visible)
        {
            _backend.SetLayerVisibility(visible);
        }

        /// <summary>
        /// The index is forwarded unchecked, so its valid range is whatever the backend accepts.
        /// </summary>
        public void SetResultVisibility(int index, bool visible)
        {
            _backend.SetResultVisibility(index, visible);
        }
    }
}
