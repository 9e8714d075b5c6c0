/*
 * Upper-cases a string's first character, so "item" becomes "Item"; null or empty returns
 * unchanged.
 */
using System;

namespace beldato.dingo.builder
{
	public class StringUtil
	{
		public static String UpperFirstChar(String val)
		{
			if (val == null || val.Length == 0)
			{
				return val;
			}
			return val.Substring(0,1).ToUpper() + val.Substring(1);
		}
	}//end string util
}
