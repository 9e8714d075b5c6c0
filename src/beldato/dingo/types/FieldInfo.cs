/*
 * Describes one member of a generated type: its owner, name, type text, access modifier, XML node
 * name and attributes. Callers change the attributes through the live list that GetAttributes
 * returns.
 */
using System;
using System.Collections;

namespace beldato.dingo.types
{
	//<summary>FieldInfo contains meta info about a field of a type.</summary>
	public class FieldInfo
	{
		internal TypeInfo CLASS = null;
		internal String NAME = null;
		internal String TYPE = null;
		internal String MODIFIER = "public";
		internal String XMLNODE = null;
		internal ArrayList ATTRS = new ArrayList();

		public FieldInfo(TypeInfo owner, String name, String type, String modifier)
		{
			CLASS = owner;
			NAME = name;
			TYPE = type;
			// A null modifier keeps the default "public".
			if (modifier != null)
			{
				MODIFIER = modifier;
			}
		}

		public String GetName()
		{
			return NAME;
		}

		public String GetFieldType()
		{
			return TYPE;
		}

		public String GetModifier()
		{
			return MODIFIER;
		}

		public ArrayList GetAttributes()
		{
			return ATTRS;
		}

		public String GetXmlNode()
		{
			return XMLNODE;
		}

		public void SetXmlNode(String node)
		{
			XMLNODE = node;
		}
	}//end field info
}
