/*
 * Rule element satisfied by any tag whose runtime type is exactly T, whatever its value.
 */
using System;

namespace AppComponents.Help
{
    class TypeRuleElement<T> : RuleElement
        where T : struct
    {
        internal override bool Matches(object tag)
        {
            return tag.GetType() == typeof(T);
        }

        internal override bool TryMatch(object tag, out object value)
        {
            value = null;
            if (tag.GetType() != typeof(T))
            {
                return false;
            }
            // On success the tag itself is returned unchanged as the matched value.
            value = tag;
            return true;
        }

        internal override Type Type
        {
            get { return typeof(T); }
        }
    }
}
