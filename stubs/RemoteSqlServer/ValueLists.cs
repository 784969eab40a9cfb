// The byte layout of Execute's ParamsIn, ParamsOut and Results and of LoadQueryResults' Results, as this
// stand-in chose it (the native caller that set the original layout is not in the tree): a sequence of lists,
// each an Int32 count followed by its values, each value a Boolean (false for NULL) and, unless NULL, the
// value as text (a BinaryWriter string).
// Results: the column names, then one list per row. ParamsIn: one list of parameter values per statement,
// bound in order to its "?" placeholders. ParamsOut: one list holding the number of rows the statements changed.
using System.Collections.Generic;
using System.IO;

namespace RemoteSqlServer
{
    public static class ValueLists
    {
        public static byte[] Write(IEnumerable<string[]> lists)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            foreach (string[] list in lists)
            {
                writer.Write(list.Length);
                foreach (string value in list)
                {
                    writer.Write(value != null);
                    if (value != null)
                    {
                        writer.Write(value);
                    }
                }
            }
            return stream.ToArray();
        }

        public static List<string[]> Read(byte[] data)
        {
            var lists = new List<string[]>();
            var reader = new BinaryReader(new MemoryStream(data ?? new byte[0]));
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                var list = new string[reader.ReadInt32()];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = reader.ReadBoolean() ? reader.ReadString() : null;
                }
                lists.Add(list);
            }
            return lists;
        }
    }
}
