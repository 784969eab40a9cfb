/*
 * Immutable live AI status: the optional selected network as an id and name pair, the warnings of
 * the active network, and the live state.
 */
using System.Collections.Generic;

namespace AppComponents.Models.Measurement
{
    public readonly struct LiveAiState
    {
        /// <summary>
        /// A null selected network means none is chosen; the warnings list is stored as given,
        /// without a null check.
        /// </summary>
        public LiveAiState((string networkId, string neuralNetworkName)? selectedNeuralNetwork, IReadOnlyList<string> activeNeuralNetWarnings, ELiveAiLiveState state)
        {
            SelectedNeuralNetwork = selectedNeuralNetwork;
            ActiveNeuralNetWarnings = activeNeuralNetWarnings;
            State = state;
        }

        public (string networkId, string neuralNetworkName)? SelectedNeuralNetwork { get; }

        public IReadOnlyList<string> ActiveNeuralNetWarnings { get; }

        public ELiveAiLiveState State { get; }
    }
}
