/*
 * Holds a help topic id with its set of tags and answers whether all of those tags occur in a
 * given tag collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.Help
{
    public class HelpTopic
    {
        private readonly HashSet<object> _tags;

        public HelpTopic(int id, IEnumerable<object> tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags", "tags is null.");
            }
            Id = id;
            _tags = new HashSet<object>(tags);
        }

        public HelpTopic(int id, params object[] tags)
            : this(id, tags.AsEnumerable())
        {
        }

        public int Id { get; }

        /// <summary>
        /// True when every stored tag is in tags; a topic with no tags matches any input.
        /// </summary>
        public bool IsSubsetOf(IEnumerable<object> tags)
        {
            return _tags.IsSubsetOf(tags);
        }
    }
}
