/*
 * Finds types by full name, first through Type.GetType, then in registered assemblies, then
 * optionally in every DLL beside the program, and keeps a table of delegating builders by name.
 * All state is static and shared by the whole process, so assemblies must be registered before
 * FindType can see them.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using beldato.dingo.builder;

namespace beldato.dingo.reflection
{
	//<summary>EntityResolver finds types in this program and in the user's assemblies, and keeps
	//the delegating builders registered for a base class or interface.</summary>
	public class EntityResolver
	{
		public static StreamWriter LOG = null;
		internal static ArrayList ASSEMBLIES = new ArrayList();
		internal static Hashtable BUILDERS = new Hashtable();

		public static Type FindType(String fullName)
		{
			Type type = Type.GetType(fullName);
			IEnumerator iter = ASSEMBLIES.GetEnumerator();
			// The first registered assembly holding the type wins.
			while (type == null && iter.MoveNext())
			{
				type = ((Assembly) iter.Current).GetType(fullName);
			}
			if (type == null && ConfigConstants.AUTOLOAD_ASSEMBLIES)
			{
				foreach (String file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					try
					{
						type = Assembly.LoadFrom(file).GetType(fullName);
					}
					catch (Exception)
					{
						// not a managed assembly
					}
					if (type != null)
					{
						Log("found " + fullName + " in " + file);
						// The first DLL holding the type ends the search.
						break;
					}
				}
			}
			if (type == null)
			{
				Log("could not find the type " + fullName);
			}
			return type;
		}

		public static void RegisterAssembly(String name)
		{
			name = name.Trim();
			try
			{
				// An existing file is loaded from its full path; any other text is taken as an
				// assembly name, and a failure is only logged.
				if (File.Exists(name))
				{
					ASSEMBLIES.Add(Assembly.LoadFrom(Path.GetFullPath(name)));
				}
				else
				{
					ASSEMBLIES.Add(Assembly.Load(name));
				}
				Log("registered the assembly " + name);
			}
			catch (Exception err)
			{
				Log("could not load the assembly " + name + ": " + err.Message);
			}
		}

		public static void RegisterBuilder(String name, Object builder)
		{
			// A later builder for the same name replaces the earlier one.
			BUILDERS[name] = builder;
			Log("registered the builder " + builder.GetType().FullName + " for " + name);
		}

		public static DelegatingBuilder FindBuilder(String name)
		{
			// Null for an unknown name or for an object that is not a DelegatingBuilder.
			return BUILDERS[name] as DelegatingBuilder;
		}

		internal static void Log(String msg)
		{
			if (LOG != null)
			{
				LOG.Write(msg + "\r\n");
			}
		}
	}//end entity resolver
}
