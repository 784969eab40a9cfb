/*
 * Maps flip-flop command names, suffixed "_On" or "_Off" for each state, to the icon name shown
 * for that state.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.FlipFlops
{
    /// <summary>
    ///  Gets an <see cref="IReadOnlyDictionary{String, String}"/> to map from flip-flop command names to icon name.
    /// </summary>
    internal static class FlipFlopIcons
    {
        /// <summary>
        /// Keys must be unique, because a repeated key in this initializer throws when the class is
        /// first used. The MaximizeToScreen entries give both states the same icon.
        /// </summary>
        public static IReadOnlyDictionary<string, string> Names { get; } = new Dictionary<string, string>
        {
            { "EscapeZFlipFlop_On", "Stage_EscapePosition" },
            { "EscapeZFlipFlop_Off", "Stage_ReturnPosition" },

            { "LiveAiToggleLiveFlipFlop_On", "LiveAI_Start" },
            { "LiveAiToggleLiveFlipFlop_Off", "LiveAI_Stop" },
            { "LiveFlipFlop_On", "SII_COMMAND_START_LIVE" },
            { "LiveFlipFlop_Off", "SII_COMMAND_STOP_LIVE" },
            { "MaximizeToScreenFlipFlop_On", "SII_COMMAND_MAXIMIZETOSCREEN" },
            { "MaximizeToScreenFlipFlop_Off", "SII_COMMAND_MAXIMIZETOSCREEN" }
        };
    }
}
