using System;
using System.Collections;

namespace beldato.dingo.types
{
	//<summary>AttributeInfo is a C# attribute put on a type, a field or a property.</summary>
	public class AttributeInfo
	{
		internal Object OWNER = null;
		internal String ATTRIBUTE = null;
		internal ArrayList PROPS = new ArrayList();

		public AttributeInfo(Object owner)
		{
			OWNER = owner;
		}

		public String GetAttribute()
		{
			return ATTRIBUTE;
		}

		public void SetAttribute(String attr)
		{
			ATTRIBUTE = attr;
		}

		public void SetSystemClassType(System.Type type)
		{
			ATTRIBUTE = type.FullName;
		}

		public ArrayList GetProperties()
		{
			return PROPS;
		}

		public void AddTypeOfProperty(String type)
		{
			PROPS.Add("typeof(" + type + ")");
		}
	}//end attribute info
}
