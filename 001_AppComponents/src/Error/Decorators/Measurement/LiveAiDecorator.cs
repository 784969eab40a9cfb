/*
 * Wraps a live AI model, exposing the backend's state stream unchanged; it takes no ErrorRouter.
 */
using System;
using AppComponents.Models.Measurement;

namespace AppComponents.Error.Decorators.Measurement
{
    internal class LiveAiDecorator : ILiveAi
    {
        private readonly ILiveAi _backend;



        public LiveAiDecorator(ILiveAi liveAi)
        {
            _backend = liveAi ?? throw new ArgumentNullException(nameof(liveAi));
        }



        public IObservable<LiveAiState> States => _backend.States;
    }
}
