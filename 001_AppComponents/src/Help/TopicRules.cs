/*
 * Keeps the ordered list of rules; order decides which rule claims overlapping tag combinations.
 */
using System.Collections.Generic;

namespace AppComponents.Help
{
    public class TopicRules
    {
        internal List<TopicRule> Rules { get; } = new List<TopicRule>();

        /// <summary>
        /// Returns the new rule so its conditions can be chained onto it.
        /// </summary>
        public TopicRule AddRule()
        {
            var rule = new TopicRule();
            Rules.Add(rule);
            return rule;
        }
    }
}
