/*
 * Named deep-learning features: hand labelling, learning, applying a network and interactive
 * training.
 */
namespace AppComponents.Configuration
{
    public enum DeepLearningFlags
    {
        HandLabeling,
        Learning,
        ApplyNetwork,
        InteractiveTraining,
    }
}
