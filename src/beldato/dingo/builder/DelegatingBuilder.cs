using System;
using System.Text;
using beldato.dingo.types;

namespace beldato.dingo.builder
{
	//<summary>DelegatingBuilder is implemented by the user's own builders. They are
	//registered for a base class or an interface and write parts of the types that use it.</summary>
	public interface DelegatingBuilder
	{
		void SetTabs(int tabs);

		void GenerateSupportingMethods(TypeInfo type, StringBuilder builder);

		void GenerateField(TypeInfo type, StringBuilder builder);

		void GenerateProperty(TypeInfo type, StringBuilder builder);

		void GenerateMethod(TypeInfo type, StringBuilder builder);
	}//end delegating builder
}
