/*
 * Validates a help topic map against an ordered set of topic rules and throws one
 * HelpConfigurationException listing every problem found. Lookup tuples are read as (used flag,
 * id, tags). The rules are expanded into every concrete combination of tag values, and
 * combinations already covered by an earlier rule are dropped. Each remaining combination is
 * paired with the id of the used entry carrying exactly the same tags, or with -1. Combinations
 * left at -1 are split into entries flagged unused and entries missing altogether; missing ones
 * get suggested free ids from idRange. Used entries that no combination reaches are reported as
 * unused.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Help
{
    public static class HelpChecker
    {
        /// <summary>
        /// Marks a rule combination for which no used lookup entry has the same tags.
        /// </summary>
        private const int NoHelpId = -1;

        /// <summary>
        /// Returns normally only when all three checks find nothing; otherwise their messages are
        /// joined with blank lines and thrown together.
        /// </summary>
        public static void HelpTopicIdsChecker(IEnumerable<(bool, int, IEnumerable<object>)> lookup, TopicRules ruleSet, IEnumerable<int> idRange)
        {
            var topics = CreateTopicsFromRuleSet(lookup, ruleSet.Rules);

            var error = String.Empty;

            // Must run after topics are built, since it only looks at the combinations still
            // holding NoHelpId.
            MissingIds(topics, lookup, idRange, out var markedUnused, out var mapWithoutId);
            if ( markedUnused.Any() )
            {
                error += "The mapping of help topic ids " + String.Join(", ", markedUnused) + " are marked as unused, but are actually required.";
            }
            
            if (mapWithoutId.Any())
            {
                if (error != String.Empty)
                {
                    error += Environment.NewLine + Environment.NewLine;
                }             
                // Each suggestion reads use(id, Type.Value, ...); with the proposed id and each
                // tag written as its runtime type name and value, e.g. a free id 12 and one enum
                // tag give use(12, EnumType.Member);.
                var recommendations = String.Join("\r\n", mapWithoutId.Select(a => String.Format("use({0}, ", a.Item1) +  String.Join( ", ", a.Item2.Select(v => v.GetType().Name + "." + v.ToString()))  +");" ));    
                error += "Some help topics do not have an id in the topic map. Perhaps you want to add the following mappings:" + Environment.NewLine + recommendations;
            }

            var unusedWithReason = UnusedIds(topics, lookup);
            if ( unusedWithReason.Any()) 
            {
                if (error != String.Empty)
                {
                    error += Environment.NewLine + Environment.NewLine;
                }         
                // Same layout as the suggestions but with ___ as prefix, showing the unused
                // entry's own id and tags.
                var unusedWithReasonText = String.Join("\r\n", unusedWithReason.Select(a => String.Format("___({0}, ", a.Item2) +  String.Join( ", ", a.Item3.Select(v => v.GetType().Name + "." + v.ToString()))  +");" ));
                error += "Some ids in the topic map are not used. Perhaps they have to be marked as unused. Unused are: " + Environment.NewLine + unusedWithReasonText;
            }
     
            if (error != String.Empty) 
            {
                throw new HelpConfigurationException(error);
            }
            return;
        }

        public class HelpConfigurationException : Exception
        {
            internal HelpConfigurationException(string message)
                : base(message)
            {
                
            }
        }

        /// <summary>
        /// Compares as sets: order and duplicates are ignored, so {a, b} equals {b, a, a}, while
        /// {a} and {a, b} differ because b is left over.
        /// </summary>
        private static bool AreTagsEqual(IEnumerable<object> tags1, IEnumerable<object> tags2)
        {
            return !tags1.Except(tags2).Any()
                       && !tags2.Except(tags1).Any();
        }

        private static List<(int,IEnumerable<object>)> CreateTopicsFromRuleSet(IEnumerable<(bool, int, IEnumerable<object>)> lookup, List<TopicRule> rules)
        {
            var ruleVariants = rules
                .SelectMany((rule, i) =>
                {
                    // Keeps only the variants that no earlier rule (index below i) matches, so
                    // earlier rules claim overlapping combinations; a rule whose every variant is
                    // already claimed triggers the exception below.
                    var ruleVariantsList = GetAllVariants(rule).Where(t => !rules.Take(i).Any(r => r.Matches(t))).ToList();
                    if ( !ruleVariantsList.Any())
                    {
                        throw new Exception(String.Format("Help rule at position {0} is completely hidden by previous rules.", i));
                    }
                    return ruleVariantsList;
                })
                .ToList();

            return CreateTopics(lookup, ruleVariants);
        }

        private static List<(int,IEnumerable<object>)>  CreateTopics(IEnumerable<(bool, int, IEnumerable<object>)> lookup, List<List<object>> ruleVariants)
        {
            var topics = new List<(int, IEnumerable<object>)>();
            var mapsWithId = lookup.Where(e => e.Item1);
            foreach (var rule in ruleVariants)
            {
                // Only entries flagged used are searched, so a variant whose entry is flagged
                // unused still gets NoHelpId here.
                var topicFromLookup = mapsWithId.FirstOrDefault(i => AreTagsEqual(i.Item3,rule)); 
                // A default tuple (false, 0, null) from FirstOrDefault means no entry matched, and
                // the variant is given NoHelpId.
                topics.Add(((topicFromLookup.Item1 || topicFromLookup.Item2 != 0 || topicFromLookup.Item3 != null ? topicFromLookup.Item2 : NoHelpId), rule));
            }
            return topics;
        }

        private static List<List<object>> GetAllVariants(TopicRule rule)
        {
            List<List<object>> result = null;
            // Walks the elements backwards and prefixes each value to every partial list built so
            // far, giving the cartesian product in element order: elements [{a1, a2}, {b1, b2}]
            // give [a1,b1], [a1,b2], [a2,b1], [a2,b2]. A rule with no elements returns null.
            foreach (var element in rule.Elements.AsEnumerable().Reverse())
            {
                if (result == null)
                {
                    result = element.GetAllValues().Select(v => new List<object>{ v }).ToList();
                }
                else
                {
                    // ToList runs the query before result is reassigned, so the lambda still reads
                    // the previous partial lists.
                    result = element.GetAllValues().SelectMany( (v) => result.Select(r => Enumerable.Empty<object>().Concat(new[]{ v }).Concat(r).ToList())).ToList();
                }
            }
            return result;
        }

        private static void MissingIds(List<(int, IEnumerable<object>)> topics, IEnumerable<(bool, int, IEnumerable<object>)> lookup, IEnumerable<int> allIds, out IList<int> markedUnused, out IList<(int,IEnumerable<object>)> missing)
        {
            var markedKeys = topics.Where(t => t.Item1 == NoHelpId).ToList();
            markedUnused = new List<int>();
            missing = new List<(int,IEnumerable<object>)>();

            // Free ids are those in allIds used by no lookup entry at all, in ascending order;
            // e.g. allIds 1..5 with entries 1 and 3 and two marked keys give a queue of 2, 4. At
            // most one id per marked key is taken, and Dequeue throws if the range runs out.
            var counter = new Queue<int>(allIds.Except(lookup.Select(e => e.Item2)).OrderBy(i => i).Take(markedKeys.Count));
            foreach (var (_, Tags) in markedKeys)
            {
                // Searches the whole lookup, flagged unused entries included, to tell a mapping
                // marked unused from one that is missing.
                var topicFromLookup = lookup.FirstOrDefault(i => AreTagsEqual(i.Item3,Tags)); 
                if (topicFromLookup.Item1 || topicFromLookup.Item2 != 0 || topicFromLookup.Item3 != null)
                {
                    // A matching entry flagged used stops the whole check with a plain exception
                    // instead of being collected into the message.
                    if (topicFromLookup.Item1)
                    {
                        throw new Exception("Topic mapping seems to be unused without reason.");
                    }
                    markedUnused.Add(topicFromLookup.Item2);
                }
                else
                {
                    missing.Add((counter.Dequeue(), Tags));
                }
            }
        }

        private static IEnumerable<(bool, int, IEnumerable<object>)> UnusedIds(List<(int, IEnumerable<object>)> topics, IEnumerable<(bool, int, IEnumerable<object>)> lookup)
        {
            // Reports used entries whose id appears on no rule combination; comparison is by id
            // only, so a combination carrying the same id keeps an entry off this list.
            return lookup.Where(e => (e.Item1) && (!topics.Any(t => (t.Item1 == e.Item2))));
        }
    }
}
