/*
 * Creates TypeInfo models pre-filled from static, process-wide settings: a base class, interface
 * names and extra using namespaces, registered through the three methods below. Registration must
 * happen before NewTypeInfo is called. The lists only grow, so every non-interface type created
 * afterwards receives every registered entry.
 */
using System;
using System.Collections;
using beldato.dingo.builder;
using beldato.dingo.types;

namespace beldato.dingo.generator
{
	public class TypeFactory
	{
		public static ArrayList INTERFACES = new ArrayList();
		public static ArrayList USING = new ArrayList();
		public static String BASECLASS = null;
		
		public static TypeInfo NewTypeInfo(String nameSpace,String name,bool intrface, bool abstrct, String modifier)
		{
			// Raises the first letter, so "order" becomes "Order". An empty name makes Substring
			// throw.
			String cname = name.Substring(0,1).ToUpper() + name.Substring(1);
			TypeInfo info = new TypeInfo(nameSpace,cname,intrface,abstrct,modifier);
			if (ConversionUtil.LANGUAGE_TYPE == 0)
			{
				info.AddUsing("System");
			}
			// The base class, interfaces and usings are applied only to non-interface types.
			if (BASECLASS != null && !intrface)
			{
				info.SetBaseClass(BASECLASS);
			}
			if (INTERFACES.Count > 0 && !intrface)
			{
				IEnumerator iter = INTERFACES.GetEnumerator();
				while (iter.MoveNext())
				{
					String fullName = (String) iter.Current;
					// take apart the fully qualify name to get the namespace and interface
					String[] names = ConversionUtil.SplitNamespaceFromClass(fullName);
					TypeInfo iinfo = new TypeInfo(names[0],names[1],true,false,null);
					info.AddInterface(iinfo);
				}
			}
			if (USING.Count > 0 && !intrface)
			{
				IEnumerator iter = USING.GetEnumerator();
				while (iter.MoveNext())
				{
					String usingNamespace = (String) iter.Current;
					info.AddUsing(usingNamespace);
				}
			}
			return info;
		}
		
		public static void SetBassClassForSchema(String name)
		{
			BASECLASS = name;
		}
		
		public static void AddInterfaceForSchema(String fullName)
		{
			INTERFACES.Add(fullName);
		}
		
		public static void AddUsingNamespace(String fullName)
		{
			USING.Add(fullName);
		}
	}
}
