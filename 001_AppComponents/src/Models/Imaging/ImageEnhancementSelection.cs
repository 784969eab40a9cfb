using System.Collections.Generic;

namespace AppComponents.Models.Imaging
{
    /// <summary>
    /// Contains information for filter selection.
    /// </summary>
    public readonly struct ImageEnhancementSelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEnhancementSelection" /> struct.
        /// </summary>
        public ImageEnhancementSelection(ImageEnhancementMode selectedMode = ImageEnhancementMode.Off)
        {
            AvailableModes = new List<ImageEnhancementMode>();
            SelectedMode = selectedMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEnhancementSelection" /> struct.
        /// </summary>
        /// <param name="availableModes">The list of available enhancement modes.</param>
        /// <param name="selectedMode">The current enhancement mode.</param>
        public ImageEnhancementSelection(IReadOnlyList<ImageEnhancementMode> availableModes, ImageEnhancementMode selectedMode)
        {
            AvailableModes = availableModes ?? throw new System.ArgumentNullException(nameof(availableModes));
            SelectedMode = selectedMode;
        }

        /// <summary>
        /// Gets the list of available image enhancement modes that can be selected.
        /// </summary>
        public IReadOnlyList<ImageEnhancementMode> AvailableModes { get; }

        /// <summary>
        /// Gets the selected image enhancement mode.
        /// </summary>
        public ImageEnhancementMode SelectedMode { get; }
    }
}
