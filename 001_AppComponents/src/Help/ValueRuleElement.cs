/*
 * Rule element satisfied only by a tag equal to one of the listed values of T.
 */
using System;
using System.Linq;

namespace AppComponents.Help
{
    class ValueRuleElement<T> : RuleElement
        where T : struct
    {
        public ValueRuleElement(params T[] values)
        {
            Values = values;
        }

        internal T[] Values { get; }

        internal override bool Matches(object tagValue)
        {
            // The tag's type is not checked here; TopicRule pairs tags by type first, and the
            // standard struct Equals is false for a boxed value of another type.
            return Values.Any(v => v.Equals(tagValue));
        }

        internal override bool TryMatch(object tag, out object value)
        {
            value = null;
            // Checks the type before the value, so an equal-looking value of another type is
            // rejected.
            if (tag.GetType() != typeof(T))
            {
                return false;
            }

            if (!Values.Any(v => v.Equals(tag)))
            {
                return false;
            }
            value = tag;
            return true;
        }

        internal override Type Type
        {
            get { return typeof(T); }
        }
    }
}
