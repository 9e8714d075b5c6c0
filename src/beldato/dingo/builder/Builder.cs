using System;
using System.Text;

namespace beldato.dingo.builder
{
	//<summary>Builder writes the source of one type.</summary>
	public interface Builder
	{
		bool GenerateSource(Object type);

		bool GenerateSource(Object type, StringBuilder builder);

		bool SaveSource(String path);

		String ToSourceString();

		bool SupportsType(Object infotype);
	}//end builder
}
