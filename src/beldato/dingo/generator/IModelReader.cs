using System;
using System.Collections;

namespace beldato.dingo.generator
{
	//<summary>IModelReader reads a model file into the TypeInfo objects to generate.</summary>
	public interface IModelReader
	{
		ArrayList Parse(String file);

		ArrayList GetConvertedTypes();
	}//end model reader
}
