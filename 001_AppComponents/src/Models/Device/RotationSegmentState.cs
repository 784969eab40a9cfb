using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// State of the current rotation segment
    /// </summary>
    public readonly struct RotationSegmentState
    {
        /// <summary>
        /// State of the current rotation segment
        /// </summary>
        /// <param name="modelAvailability">Description of the model availability</param>
        /// <param name="activeSegment">Currently active rotation segment</param>
        /// <param name="availableSegmentTypes">List of available segment types</param>
        /// <param name="labelText">Rotation segment label text</param>
        public RotationSegmentState(ModelAvailability modelAvailability, RotoLampSegmentType activeSegment, IList<RotoLampSegmentType> availableSegmentTypes, string labelText = "")
        {
            ModelAvailability = modelAvailability;
            ActiveSegment = activeSegment;
            AvailableSegmentTypes = availableSegmentTypes;
            LabelText = labelText;
        }

        /// <summary>
        /// Description of the model availability
        /// </summary>
        public ModelAvailability ModelAvailability { get; }

        /// <summary>
        /// Currently active rotation segment
        /// </summary>
        public RotoLampSegmentType ActiveSegment { get; }

        /// <summary>
        /// List of available segment types
        /// </summary>
        public IList<RotoLampSegmentType> AvailableSegmentTypes { get; }

        /// <summary>
        /// Rotation segment label text
        /// </summary>
        public string LabelText { get; }
    }
}
