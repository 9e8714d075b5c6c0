using System;

namespace beldato.dingo.types
{
	//<summary>CustomAttributeInfo is an attribute of the user's own attribute class.</summary>
	public class CustomAttributeInfo : AttributeInfo
	{
		public CustomAttributeInfo(TypeInfo owner) : base(owner)
		{
		}
	}//end custom attribute info
}
