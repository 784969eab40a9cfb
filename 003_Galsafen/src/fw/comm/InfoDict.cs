/*
 * Serializable key-value bag of extra information. Get returns null both for a missing key and for
 * a key stored with a null value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace galsafen.fw.comm
{
   [DataContractAttribute]
	public class InfoDict
	{
		[DataMemberAttribute]
		ReadOnlyDictionary<string, object> dict;

		public InfoDict(Dictionary<string, object> dictIn)
		{
			// ReadOnlyDictionary wraps rather than copies, so later changes to dictIn stay
			// visible.
			dict = new ReadOnlyDictionary<string, object>(dictIn);
		}

		public InfoDict(ReadOnlyDictionary<string, object> dictIn)
		{
			dict = dictIn;
		}

		public object Get(string key)
		{
			if (dict.ContainsKey(key))
			{
				return dict[key];
			}
			else
			{
				return null;
			}
		}
	}	
}
