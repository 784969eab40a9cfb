/*
 * Appends to a list only the items not already present. For a batch of string pairs, duplicates
 * are judged case-insensitively on the first string alone; for anything else, the list's own
 * Contains is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogExporter
{
    public static class ListExtensions
    {
        public static void AddUniqueItem1<T>(this IList<T> self, IEnumerable<T> items)
        {
            // The special path applies only when the runtime type is exactly List<Tuple<string,
            // string>>; a tuple array or a subclass uses the general path below.
            if (items.GetType() == typeof(List<Tuple<string, string>>))
            {
                foreach (var item in items)
                {
                    // 重複しているか?
                    bool flag = true;
                    // The count is re-read for each item, so pairs added earlier in the same call
                    // are compared too. If the list holds ("a.log", "x"), adding ("A.LOG", "y") is
                    // skipped.
                    int indexMax = self.Count;
                    for (int index = 0; index < indexMax && flag; index++)
                    {
                        var xxx1 = (Tuple<string, string>)(object)self.ElementAt(index);
                        var xxx2 = (Tuple<string, string>)(object)item;
                        flag = !xxx1.Item1.Equals(xxx2.Item1, StringComparison.InvariantCultureIgnoreCase);
                    }

                    if (flag)
                    {
                        self.Add(item);
                    }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    if (!self.Contains(item))
                    {
                        self.Add(item);
                    }
                }
            }
        }
    }
}
