/*
 * Fluent builder of a topic rule: each call appends one element and returns the same rule, and a
 * tag set satisfies the rule only if every element is satisfied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Help
{
    public class TopicRule
    {
        internal List<RuleElement> Elements { get; } = new List<RuleElement>();

        public TopicRule And<T>(T value) where T : struct
        {
            Elements.Add(new ValueRuleElement<T>(value));
            return this;
        }

        public TopicRule AndAny<T>(params T[] values) where T : struct
        {
            Elements.Add(new ValueRuleElement<T>(values));
            return this;
        }

        public TopicRule AndAny<T>() where T : struct
        {
            Elements.Add(new TypeRuleElement<T>());
            return this;
        }

        internal bool Matches(IEnumerable<object> tags)
        {
            foreach (var element in Elements)
            {
                // Tags are paired with elements by exact runtime type; having no tag of that type
                // fails the rule, and SingleOrDefault throws if two tags share it. A rule with no
                // elements matches any tags.
                var matchValue = tags.SingleOrDefault(v => v.GetType() == element.Type);
                if (matchValue == null || !element.Matches(matchValue))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
