/*
 * Immutable pair of the active live AI layer type and whether that layer is visible.
 */
namespace AppComponents.Models.Measurement
{
    public readonly struct LiveAiResultState
    {
        public LiveAiResultState(ELiveAiLayerType activeLayerType, bool isLayerVisible)
        {
            ActiveLayerType = activeLayerType;
            IsLayerVisible = isLayerVisible;
        }

        public ELiveAiLayerType ActiveLayerType { get; }

        public bool IsLayerVisible { get; }
    }
}
