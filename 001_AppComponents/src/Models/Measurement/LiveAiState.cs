using System.Collections.Generic;

namespace AppComponents.Models.Measurement
{
    public readonly struct LiveAiState
    {
        public (string networkId, string neuralNetworkName)? SelectedNeuralNetwork { get; }

        public IReadOnlyList<string> ActiveNeuralNetWarnings { get; }

        public ELiveAiLiveState State { get; }
    }
}
