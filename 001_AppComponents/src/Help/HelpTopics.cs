/*
 * Builds the ordered topic list that resolves tags to a help topic at run time, from the topic map
 * and the rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Help
{
    public class HelpTopics
    {
        private readonly List<HelpTopic> _topics = new List<HelpTopic>();

        public HelpTopics(IEnumerable<(bool, int, IEnumerable<object>)> lookup, TopicRules rules)
        {
            if (lookup == null) { throw new ArgumentNullException("lookup"); }
            if (rules == null) { throw new ArgumentNullException("rules"); }

            CreateOrderedHelpTopics(lookup, rules);
        }

        public HelpTopic Find(IEnumerable<object> tags)
        {
            // First match wins, so list order sets priority: topics of an earlier rule are tried
            // before those of a later one.
            return _topics.FirstOrDefault(t => t.IsSubsetOf(tags));
        }

        private void CreateOrderedHelpTopics(IEnumerable<(bool, int, IEnumerable<object>)> lookup, TopicRules ruleSet)
        {
            // Rules form the outer loop, so topics are grouped by the first rule they match; an
            // entry matching several rules is added once per matching rule, and entries flagged
            // unused are skipped.
            foreach (var rule in ruleSet.Rules)
            {
                foreach (var lookupTopic in lookup)
                {
                    var (used, id, tags)  = lookupTopic;
                    if (!used)
                    {
                        continue;
                    }

                    if (rule.Matches(tags))
                    {
                        _topics.Add(new HelpTopic(id, tags));
                    }
                }
            }
        }
    }
}
