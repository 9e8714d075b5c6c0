/*
 * Turns a schema file into generated source files from the command line. Main reads application
 * settings into static defaults, registers assemblies and named delegating builders, and passes
 * delegate flags to the builder through ConfigBuilder. Parse then runs the serializer on the file
 * named by the first argument and writes one file per returned type under the output path. One
 * StringBuilder is shared across types and cleared after each file. A log file records the start
 * time, parse and write durations in milliseconds, and the end time; close must run last to write
 * these and release the file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Collections;
using System.Text;
using beldato.dingo.generator;
using beldato.dingo.builder;
using beldato.dingo.types;
using beldato.dingo.reflection; 


namespace beldato.dingo
{
/// <summary> 
/// Main class of the application
/// </summary>
public class JavaCompiler
{
    /// <summary>
    /// Created by reflection in init from the type named in DEFAULT_BUILDER.
    /// </summary>
    internal Builder TBUILDER = null;
    internal SchemaSerializer SERIALIZER = null;
    internal StringBuilder SB = null;
	internal StreamWriter LOG = null;
	internal String LOG_FILE_NAME = "jingo.log";
	/// <summary>
	/// Tick stamps from DateTime.Now; close turns their differences into milliseconds.
	/// </summary>
	internal long START_PARSE = 0;
	internal long END_PARSE = 0;
	internal long START_WRITE = 0;
	internal long END_WRITE = 0;
	/// <summary>
	/// Set by Main when any systemType entry is listed; only then are the three delegate flags read
	/// and passed to the builder.
	/// </summary>
	internal bool DELEGATE = false;
	internal bool DELEGATEMETHOD = false;
	internal bool DELEGATEPROP = false;
	internal bool DELEGATEFIELD = false;

	// default settings. Override the generator to use another builder.
	public String DEFAULT_BUILDER = "beldato.dingo.builder.JavaBuilder";
    
    public JavaCompiler()
    {
		init();
    }

    public JavaCompiler(String builder)
    {
        DEFAULT_BUILDER = builder;
		init();
    }
    
	public void init()
	{
		ConversionUtil.LANGUAGE_TYPE = 2;
		// Opens the log with append false, overwriting any previous log of the same name.
		LOG = new StreamWriter(LOG_FILE_NAME, false);
		LOG.Write("Start Time: " + System.DateTime.Now.ToLongTimeString() + "\r\n");
		// Using reflection to create new instance
		System.Type t = EntityResolver.FindType(DEFAULT_BUILDER);
		// Get the constructor info for the Type t.
		System.Reflection.ConstructorInfo constructor = t.GetConstructor(new Type[] {});
		// Invoke the constructor, which will return an instance.
		TBUILDER = (beldato.dingo.builder.Builder) constructor.Invoke(null);
		SB = new StringBuilder();
		SERIALIZER = new SchemaSerializer();
		// The serializer and resolver write to this same writer, so it must stay open until close.
		SERIALIZER.LOG = LOG;
		EntityResolver.LOG = LOG;
	}

	public void ConfigBuilder()
	{
		// TypeBuilder is checked first; nothing is configured unless DELEGATE is set, so otherwise
		// the builder keeps its default flags.
		if(DELEGATE && TBUILDER is TypeBuilder)
		{
			((beldato.dingo.builder.TypeBuilder) TBUILDER).SetDelegateMethod(DELEGATEMETHOD);
			((beldato.dingo.builder.TypeBuilder) TBUILDER).SetDelegateProperty(DELEGATEPROP);
			((beldato.dingo.builder.TypeBuilder) TBUILDER).SetDelegateField(DELEGATEFIELD);
		}
		else if(DELEGATE && TBUILDER is JavaBuilder)
		{
			((beldato.dingo.builder.JavaBuilder) TBUILDER).SetDelegateMethod(DELEGATEMETHOD);
			((beldato.dingo.builder.JavaBuilder) TBUILDER).SetDelegateProperty(DELEGATEPROP);
			((beldato.dingo.builder.JavaBuilder) TBUILDER).SetDelegateField(DELEGATEFIELD);
		}
	}

	public IModelReader GetModelReader()
	{
		return SERIALIZER;
	}

	public ArrayList GetTypeList()
	{
		return SERIALIZER.GetConvertedTypes();
	}
		
	public void Parse(String file)
	{
		START_PARSE = System.DateTime.Now.Ticks;
		ArrayList types = SERIALIZER.Parse(file);
		END_PARSE = System.DateTime.Now.Ticks;

		// Creates the folder for the default namespace, with dots turned into slashes, under the
		// output path.
		Directory.CreateDirectory(GeneratorDefaults.DEFAULT_OUTPUT + GeneratorDefaults.DEFAULT_NAMESPACE.Replace(".", "/"));
		// Write time is measured from the end of parsing.
		START_WRITE = END_PARSE;
		beldato.dingo.types.TypeInfo tinfo;
		IEnumerator iter = types.GetEnumerator();
		String fName;
		while(iter.MoveNext()) {
			tinfo = (beldato.dingo.types.TypeInfo) iter.Current;
			TBUILDER.GenerateSource(tinfo, SB);
			fName = GeneratorDefaults.DEFAULT_OUTPUT;
			// Output "C:/out/", namespace "com.acme", name "Order" and no suffix give
			// "C:/out/com/acme/Order", followed by the configured extension.
			fName = fName + tinfo.GetNamespace().Replace(".", "/") + "/";
			fName = fName + tinfo.GetName();
			if(tinfo.getSuffix() != null) {
				fName = fName + tinfo.getSuffix();
			}
			fName = fName + GeneratorDefaults.DEFAULT_JAVA_FILE_EXTENSION;
			TBUILDER.SaveSource(fName);
			// Clears the shared buffer so the next type's source does not include this one's text.
			Reset();
		}
		END_WRITE = System.DateTime.Now.Ticks;
	}

	internal void Reset()
	{
		// Setting Length to zero empties the StringBuilder while keeping its capacity.
		SB.Length = 0;
	}
    
	public void close()
	{
		// With 10,000 ticks per millisecond, 25,000,000 ticks becomes 2500 ms; integer division
		// drops any fraction.
		LOG.Write("Time to Parse Schema: " + ((END_PARSE - START_PARSE)/TimeSpan.TicksPerMillisecond) + " ms\r\n");
		LOG.Write("Time to Generate Source: " + ((END_WRITE - START_WRITE)/TimeSpan.TicksPerMillisecond) + " ms\r\n");
		LOG.Write("End Time: " + System.DateTime.Now.ToLongTimeString() + "\r\n");
		LOG.Close();
		SERIALIZER = null;
	}
	   

    
    /// <summary> The main method</summary>
    /// <param name="args">
    /// </param>
    public static void  Main(String[] args)
    {
		// Without arguments only usage text is printed, and no compiler, log or builder is
		// created.
		if(args != null && args.Length > 0) {
            JavaCompiler compiler = new JavaCompiler();
			try {
				// AppSettingsReader.GetValue throws when a key is missing, which skips every later
				// setting in this block; parsing still runs afterwards with whatever was already
				// set.
				AppSettingsReader reader = new AppSettingsReader();
				GeneratorDefaults.USE_INTERFACES = (bool) reader.GetValue("useInterfaces", typeof(bool));
				GeneratorDefaults.USE_ABSTRACT_CLASSES = (bool) reader.GetValue("useAbstractClass", typeof(bool));
				GeneratorDefaults.ELEMENT_EXTEND_BASETYPE = (bool) reader.GetValue("elementExtendBaseType", typeof(bool));
				GeneratorDefaults.USE_JXB_EXTEND = (bool) reader.GetValue("useJXBExtend", typeof(bool));
				if(GeneratorDefaults.USE_JXB_EXTEND) {
					TypeFactory.AddUsingNamespace("java.util.*");
				}
				GeneratorDefaults.SUPPORT_XML_SERIALIZER = (bool) reader.GetValue("supportXmlSerializer", typeof(bool));
				ConfigConstants.AUTOLOAD_ASSEMBLIES = (bool) reader.GetValue("autoLoad", typeof(bool));
				String licFile = (String) reader.GetValue("licenseFile", typeof(String));
				if(licFile != null && licFile.Trim().Length > 0) {
					StreamReader licenseReader = new StreamReader(licFile);
					GeneratorDefaults.DEFAULT_LICENSE = licenseReader.ReadToEnd();
					licenseReader.Close();
				}
				String oPath = (String) reader.GetValue("outputPath", typeof(String));
				if(oPath != null) {
					oPath = oPath.Replace("\\", "/");
					// A path with no drive marker counts as relative: "gen\src" under current
					// directory "C:\work" becomes "C:/work/gen/src/".
					if((oPath.IndexOf(":\\") == -1) && (oPath.IndexOf(":/") == -1)){
						oPath = Environment.CurrentDirectory.Replace("\\","/") + (oPath.StartsWith("/") ? "" : "/") + oPath;
					}
					if(!oPath.EndsWith("/")) {
						oPath = oPath + "/";
					}
					GeneratorDefaults.DEFAULT_OUTPUT = oPath;
					if(oPath != null && oPath.Trim().Length > 0)
					{
						Directory.CreateDirectory(GeneratorDefaults.DEFAULT_OUTPUT);
					}
				}
				String assembly = 
					(String) reader.GetValue("assembly", typeof(String));
				if(assembly != null && assembly.Trim().Length > 0) {
					// A comma-separated list; each entry is registered exactly as split, without
					// trimming.
					String[] parsed = assembly.Split(new Char[]{','});
					foreach(String assemblyName in parsed)
					{
						EntityResolver.RegisterAssembly(assemblyName);
					}
				}
					
				String sysTypes = 
					(String) reader.GetValue("systemType", typeof(String));

				if(sysTypes != null && sysTypes.Trim().Length > 0) {
					String[] parsed = sysTypes.Split(new Char[]{','});
					// Each listed name is also a settings key whose value is a type name; that
					// type is built with its parameterless constructor and registered under the
					// listed name. DELEGATE is set even if construction fails, and a failure only
					// skips that entry.
					for(int cnt = 0; cnt < parsed.Length; cnt++) {
						compiler.DELEGATE = true;
						try {
							String fullname = (String) reader.GetValue(parsed[cnt], typeof(String));
							Type type = EntityResolver.FindType(fullname);
							if(type != null) {
								Object builder = type.GetConstructor(new Type[] {}).Invoke(null);
								EntityResolver.RegisterBuilder(parsed[cnt], builder);
							}
							else {
								Console.WriteLine("could not create an instance of the builder " + fullname);
							}
						}
						catch(Exception ex) {
							Console.WriteLine(ex.StackTrace);
						}
					}
				}
				if(compiler.DELEGATE) {
					compiler.DELEGATEFIELD = (bool) reader.GetValue("delegateFields", typeof(bool));
					compiler.DELEGATEMETHOD = (bool) reader.GetValue("delegateMethods", typeof(bool));
					compiler.DELEGATEPROP = (bool) reader.GetValue("delegateProps", typeof(bool));
				}

				// configures the builder for delegate options
				compiler.ConfigBuilder();

			} catch(System.Exception ex) {
				Console.WriteLine(ex.StackTrace);
			}
            compiler.Parse(args[0]);
            compiler.close();
        }
        else {
            Console.WriteLine("Please provide a filename.");
            Console.WriteLine("Example: dingo ipo.xsd");
        }
    }
}
}
