/*
 * Defines one condition of a topic rule, tied to a single struct type, and lists the concrete
 * values that condition covers so HelpChecker can expand rules into tag combinations.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.Help
{
    abstract class RuleElement
    {
        internal abstract bool Matches(object tag);

        internal abstract bool TryMatch(object tag, out object value);

        internal abstract Type Type { get; }
    }

    static class RuleElementExtensions
    {
        /// <summary>
        /// Dispatches on the generic definition of the runtime type: a TypeRuleElement yields every
        /// value of its enum type argument, a ValueRuleElement yields its stored values, and any
        /// other element gives null.
        /// </summary>
        public static IEnumerable<object> GetAllValues(this RuleElement element)
        {
            var type = element.GetType();
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                if (definition == typeof(TypeRuleElement<>))
                {
                    return GetAllTypeRuleValues(type.GetGenericArguments()[0]);
                }
                if (definition == typeof(ValueRuleElement<>))
                {
                    return GetAllValueRuleValues(element);
                }
            }
            return null;
        }

        private static IEnumerable<object> GetAllTypeRuleValues(Type type)
        {
            // Enum.GetValues throws for a type argument that is not an enum.
            foreach (var value in Enum.GetValues(type))
            {
                yield return value;
            }
        }

        /// <summary>
        /// dynamic lets Values be read without knowing the element's type argument.
        /// </summary>
        private static IEnumerable<object> GetAllValueRuleValues(dynamic element)
        {
            foreach (var value in element.Values)
            {
                yield return value;
            }
        }
    }
}
