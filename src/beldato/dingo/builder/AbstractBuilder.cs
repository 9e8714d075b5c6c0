using System;
using System.Text;

namespace beldato.dingo.builder
{
	//<summary>AbstractBuilder keeps the indent shared by the builders.</summary>
	public abstract class AbstractBuilder
	{
		internal static int TABS = 0;

		public static void WriteTabs(StringBuilder builder)
		{
			for (int i = 0; i < TABS; i++)
			{
				builder.Append("\t");
			}
		}

		public static void PushTab()
		{
			TABS++;
		}

		public static void PopTab()
		{
			TABS--;
		}

		public int GetBaseTabCount()
		{
			return TABS;
		}
	}//end abstract builder
}
