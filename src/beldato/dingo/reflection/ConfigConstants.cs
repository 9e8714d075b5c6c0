using System;

namespace beldato.dingo.reflection
{
	public class ConfigConstants
	{
		// look through the assemblies beside the program for a type that is not found
		public static bool AUTOLOAD_ASSEMBLIES = false;
	}//end config constants
}
