/*
 * Turns a TypeInfo model into C# source text, collected in one StringBuilder. GenerateSource
 * stores the model. GenerateClassFromType then writes the license, the using lines and a namespace
 * block that holds either an enum or a class or interface body. A class body is written in a fixed
 * order: fields, constructor, properties, methods, supporting content. When a delegate flag is
 * set, or for extra members, the work goes to a DelegatingBuilder that EntityResolver finds for
 * the base class or an interface name, and that builder appends to the same StringBuilder.
 * Indentation comes from the inherited tab helpers. The static formatters also call them, so the
 * tab depth is static state shared by all instances.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using beldato.dingo.types;
using beldato.dingo.generator;
using beldato.dingo.reflection;

namespace beldato.dingo.builder
{
	public class TypeBuilder : AbstractBuilder, Builder
	{
				
		/// <summary>
		/// Output buffer shared by every Generate method. Nothing clears it, so generating twice
		/// with the same instance appends a second file's worth of text after the first.
		/// </summary>
		internal StringBuilder			BUILDER = new StringBuilder();
		internal String					BASEDIR = null;
		/// <summary>
		/// The model being written. GenerateSource must set it before any Generate method runs,
		/// because they all dereference it.
		/// </summary>
		internal TypeInfo				TYPE = null;
		private bool HASPREPROCESS = false;
		private bool HASPOSTPROCESS = false;
		/// <summary>
		/// Each of these three flags, when true, sends its member kind to DelegatingBuilders
		/// instead of the local formatters. They default to false and are changed only through the
		/// Set methods below.
		/// </summary>
		protected bool DELEGATEFIELD = false;
		protected bool DELEGATEMETHODGEN = false;
		protected bool DELEGATEPROPGEN = false;

		public TypeBuilder()
		{
		
		}

		public string ToSourceString()
		{
			return BUILDER.ToString();
		}
		
		/// <summary>
		/// Overwrites any existing file at path with the whole buffer, because append is false. A
		/// path that cannot be opened makes the StreamWriter constructor throw, so failures come
		/// back as exceptions.
		/// </summary>
		public Boolean SaveSource(string path)
		{
			StreamWriter writer = new StreamWriter(path,false);
			if (writer != null)
			{
				writer.Write(BUILDER.ToString());
				writer.Close();
				return true;
			}
			return false;
		}//end save file
		
		/// <summary>
		/// Accepts only TypeInfo models. Anything else, including null, returns false and writes
		/// nothing.
		/// </summary>
		public Boolean GenerateSource(object type)
		{
			if (type is TypeInfo)
			{
				TYPE = (TypeInfo) type;
				GenerateClassFromType();
				return true;
			}
			return false;
		}

		public Boolean GenerateSource(object type,StringBuilder builder)
		{
			// Redirects output into the caller's builder. Later calls on this instance keep
			// writing there as well.
			BUILDER = builder;
			return GenerateSource(type);
		}
		
		public Boolean SupportsType(Object infotype)
		{
			if (infotype is TypeInfo)
			{
				return true;
			}
			return false;
		}

		public void SetDelegateMethod(bool delegateMethod)
		{
			DELEGATEMETHODGEN = delegateMethod;
		}

		public void SetDelegateProperty(bool delegateProp)
		{
			DELEGATEPROPGEN = delegateProp;
		}

		public void SetDelegateField(bool delegateField)
		{
			DELEGATEFIELD = delegateField;
		}

		/// <summary>
		/// The steps must run in this order because each one appends to the end of the buffer:
		/// license text, then using lines, then the namespace block.
		/// </summary>
		public void GenerateClassFromType()
		{
			GenerateLicense();
			GenerateUsingDeclaration();
			GeneratePackageDeclaration();
		}
			
		public void GeneratePackageDeclaration()
		{
			BUILDER.Append("namespace " + TYPE.GetNamespace() + "\r\n");
			BUILDER.Append("{\r\n");
			PushTab();
			// Enum models get only a list of member names. Every other model goes through the
			// class or interface path.
			if (!TYPE.GetIsEnum())
			{
				GenerateClassDeclaration();
			}
			else
			{
				GenerateEnumClass();
			}
			PopTab();
			BUILDER.Append("}\r\n");		
		}//end generate packages
		
		public void GenerateLicense()
		{
			BUILDER.Append(GeneratorDefaults.DEFAULT_LICENSE);
		}//end generate license
		
		/// <summary>
		/// Explicit using entries come first, then one using line per interface namespace.
		/// Interface namespaces are written as they come, without being compared to the explicit
		/// list.
		/// </summary>
		public void GenerateUsingDeclaration()
		{
			IEnumerator iter = null;

			if (TYPE.HasUsing())
			{
				iter = TYPE.GetUsing().GetEnumerator();
				while (iter.MoveNext())
				{
					BUILDER.Append("using " + ((String) iter.Current) + ";\r\n");
				}
			}
			
			/* add the namespace of each interface for the entire file. */
			if	(TYPE.GetInterfaces().Count > 0)
			{
				iter = TYPE.GetInterfaces().GetEnumerator();
				while (iter.MoveNext())
				{
					TypeInfo intrface = (TypeInfo) iter.Current;
					BUILDER.Append("using " + intrface.GetNamespace() + ";\r\n");
				}
			}
			// A blank line separates the using block from the namespace.
			BUILDER.Append("\r\n");
		}//end generate using
				
		public void GenerateClassDeclaration()
		{
			if (TYPE.GetAttributes().Count > 0)
			{
				IEnumerator iter = TYPE.GetAttributes().GetEnumerator();
				while(iter.MoveNext())
				{
					AttributeInfo attrib = (AttributeInfo) iter.Current;
					FormatAttributeItem(BUILDER,attrib);
				}//end for each attribute
			}
			
			WriteTabs(BUILDER);
			BUILDER.Append(TYPE.GetModifier() + " ");
			// The checks run in priority order, so abstract wins over interface. The suffix is
			// added for abstract and plain classes but never for interfaces. In the abstract
			// branch a null suffix adds nothing, because C# concatenation treats null as an empty
			// string.
			if (TYPE.isAbstract)
			{
				BUILDER.Append("abstract class " + TYPE.GetName() + TYPE.getSuffix() + " ");
			}
			else
			if (TYPE.isInterface)
			{
				BUILDER.Append("interface " + TYPE.GetName() + " ");
			}
			else
			if (TYPE.getSuffix() != null)
			{
				BUILDER.Append("class " + TYPE.GetName() + TYPE.getSuffix() + " ");
			}
			else
			{
				BUILDER.Append("class " + TYPE.GetName() + " ");
			}
			
			// Builds the base list with the base class first, then each interface by short name,
			// with commas only between entries. For example, base Foo with IBar and IBaz gives ":
			// Foo, IBar, IBaz". An empty base string is skipped, so the list never starts with a
			// comma.
			if (TYPE.HasParent() || TYPE.HasInterface())
			{
				BUILDER.Append(": ");
				bool needComma = false;
				if (TYPE.GetBaseClass() != null && TYPE.GetBaseClass().Length > 0)
				{
					BUILDER.Append(TYPE.GetBaseClass());
					needComma = true;
				}
				IEnumerator iter = TYPE.GetInterfaces().GetEnumerator();
				while (iter.MoveNext())
				{
					if (needComma)
					{
						BUILDER.Append(", ");
					}
					BUILDER.Append(((TypeInfo) iter.Current).GetName());
					needComma = true;
				}
			}

			BUILDER.Append("\r\n");
			
			WriteTabs(BUILDER);
			BUILDER.Append("{\r\n");
			// Members go one tab deeper. Fields come before the constructor so they open the class
			// body.
			PushTab();
			GenerateFieldDelcaration();
			GenerateConstructor();
			GeneratePropertyDeclaration();
			GenerateMethodDeclaration();
			GenerateSupportingContent();
			PopTab();
			WriteTabs(BUILDER);
			BUILDER.Append("}\r\n");
		}
		
		/// <summary>
		/// Writes each field name as an enum member. The separator goes before every entry after
		/// the first, so no comma trails the last one. For example, fields a and b give "a," and
		/// then "b", each on its own line. An empty field list gives empty braces.
		/// </summary>
		public void GenerateEnumClass()
		{
			WriteTabs(BUILDER);
			BUILDER.Append(TYPE.GetModifier() + " enum " + TYPE.GetName() + "\r\n");
			WriteTabs(BUILDER);
			BUILDER.Append("{\r\n");
			PushTab();
			ArrayList list = TYPE.GetFields();
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) 
				{
					BUILDER.Append(",\r\n");
				}
				WriteTabs(BUILDER);
				FieldInfo info = (FieldInfo) list[i];
				BUILDER.Append(info.GetName());
			}
			BUILDER.Append("\r\n");
			PopTab();
			WriteTabs(BUILDER);
			BUILDER.Append("}\r\n");
			
		}
		
		/// <summary>
		/// Interfaces get no constructor. A class gets an empty parameterless one named with the
		/// class name plus any suffix, the same name GenerateClassDeclaration used.
		/// </summary>
		public void GenerateConstructor()
		{
			if (!TYPE.GetIsInterface())
			{
				WriteTabs(BUILDER);
				BUILDER.Append(TYPE.GetModifier() + " " + TYPE.GetName());
				if (TYPE.getSuffix() != null)
				{
					BUILDER.Append(TYPE.getSuffix());
				}
				BUILDER.Append("()\r\n");

				WriteTabs(BUILDER);
				BUILDER.Append("{\r\n");
				
				WriteTabs(BUILDER);
				BUILDER.Append("}\r\n");
			}
		}
		
		/// <summary>
		/// Does nothing for interfaces or empty field lists. Otherwise fields go inside a "#region
		/// fields" block, or to DelegateFieldDeclaration when DELEGATEFIELD is set.
		/// </summary>
		public void GenerateFieldDelcaration()
		{
			if(!TYPE.GetIsInterface())
			{
				if (TYPE.GetFields().Count > 0 )
				{
					if (!this.DELEGATEFIELD)
					{
						WriteTabs(BUILDER);
						BUILDER.Append("#region fields\r\n");
						IEnumerator iter = TYPE.GetFields().GetEnumerator();
						while (iter.MoveNext())
						{
							FieldInfo field = (FieldInfo) iter.Current;
							FormatFieldItem(BUILDER,field);
						}//end while

						WriteTabs(BUILDER);
						BUILDER.Append("#endregion\r\n");
						BUILDER.Append("\r\n");
					}
					else
					{
						this.DelegateFieldDeclaration();
					}
				}//end for each field declarations
			}
		}//end generate

		public void GeneratePropertyDeclaration()
		{
			// The local path needs a non-interface type that has properties and has
			// DELEGATEPROPGEN off. Every other case, including an interface or an empty property
			// list, goes to DelegatePropertyDeclaration.
			if (!TYPE.GetIsInterface() && TYPE.GetProperties().Count > 0 && !DELEGATEPROPGEN)
			{
				WriteTabs(BUILDER);
				BUILDER.Append("#region properties\r\n");
				IEnumerator iter = TYPE.GetProperties().GetEnumerator();
				while (iter.MoveNext())
				{
					PropertyInfo prop = (PropertyInfo) iter.Current;
					/* check if the property and class name is same */
					if (StringUtil.UpperFirstChar(prop.NAME) == TYPE.GetName())
					{
						prop.NAME = "_" + prop.NAME;
					}
					FormatPropertyItem(BUILDER,prop);
				}//end while

				WriteTabs(BUILDER);
				BUILDER.Append("#endregion\r\n");
				BUILDER.Append("\r\n");
			}//end for each field declarations
			else
			{
				this.DelegatePropertyDeclaration();
			}
		}//end generate

		/// <summary>
		/// Classes get full getter and setter bodies, or delegation. Interfaces always get
		/// signature-only forms, whatever DELEGATEMETHODGEN says, and an interface with no methods
		/// still gets an empty region.
		/// </summary>
		public void GenerateMethodDeclaration()
		{
			if (!TYPE.GetIsInterface())
			{
				if (TYPE.GetMethods().Count > 0 && !DELEGATEMETHODGEN)
				{
					WriteTabs(BUILDER);
					BUILDER.Append("#region methods\r\n");
					IEnumerator iter = TYPE.GetMethods().GetEnumerator();
					while (iter.MoveNext())
					{
						MethodInfo meth = (MethodInfo) iter.Current;
						// A method that is not a getter is written as a setter.
						if (meth.GetIsGet())
						{
							FormatGetMethodItem(BUILDER,meth);
						}
						else
						{
							FormatSetMethodItem(BUILDER,meth);
						}
					}//end while
					
					WriteTabs(BUILDER);
					BUILDER.Append("#endregion\r\n");
				}//end for each field declarations
				else
				{
					this.DelegateMethodDeclaration();
				}
			}
			else
			{
				WriteTabs(BUILDER);
				BUILDER.Append("#region methods\r\n");
				IEnumerator iter = TYPE.GetMethods().GetEnumerator();
				while (iter.MoveNext())
				{
					MethodInfo meth = (MethodInfo) iter.Current;
					if (meth.GetIsGet())
					{
						FormatInterfaceGetMethod(BUILDER,meth);
					}
					else
					{
						FormatInterfaceSetMethod(BUILDER,meth);
					}
				}//end while
				
				WriteTabs(BUILDER);
				BUILDER.Append("#endregion\r\n");
			}
		}//end generate
		
		/// <summary>
		/// Lets the base-class builder, then each interface's builder, add extra members after the
		/// methods. Interfaces are looked up as "namespace.Name", while the base class is looked up
		/// by its stored string as it is.
		/// </summary>
		public void GenerateSupportingContent()
		{
			if (!TYPE.GetIsInterface())
			{
				if (TYPE.GetBaseClass() != null || TYPE.GetInterfaces().Count > 0)
				{
					if (TYPE.GetBaseClass() != null)
					{
						DelegatingBuilder builder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
						if (builder != null)
						{
							// The helper gets this builder's base tab count so its lines align
							// with the class body.
							builder.SetTabs(GetBaseTabCount());
							builder.GenerateSupportingMethods(TYPE, BUILDER);
						}
					}//end if base class
				
					if (TYPE.GetInterfaces().Count > 0)
					{
						IEnumerator iter = TYPE.GetInterfaces().GetEnumerator();
						while (iter.MoveNext())
						{
							TypeInfo iinfo = (TypeInfo) iter.Current;
							DelegatingBuilder builder = EntityResolver.FindBuilder(iinfo.GetNamespace() + "." + iinfo.GetName());
							if (builder != null)
							{
								builder.SetTabs(GetBaseTabCount());
								builder.GenerateSupportingMethods(TYPE, BUILDER);
							}
						}//end while
					}//end if has gen imports

				}
			}
		}
		
		/// <summary>
		/// Every builder that resolves writes fields: the base class builder and each interface
		/// builder. The property and method variants below instead stop at the first interface
		/// builder.
		/// </summary>
		public void DelegateFieldDeclaration()
		{
			if (TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder builder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if (builder != null)
				{
					builder.SetTabs(GetBaseTabCount());
					builder.GenerateField(TYPE, BUILDER);
				}
			}
			if (TYPE.GetInterfaces().Count > 0)
			{
				IEnumerator iter = TYPE.GetInterfaces().GetEnumerator();
				while (iter.MoveNext())
				{
					TypeInfo iinfo = (TypeInfo) iter.Current;
					DelegatingBuilder builder = EntityResolver.FindBuilder(iinfo.GetNamespace() + "." + iinfo.GetName());
					if (builder != null)
					{
						builder.SetTabs(GetBaseTabCount());
						builder.GenerateField(TYPE, BUILDER);
					}
				}//end iter
			}//end interface
		}
		
		public void DelegatePropertyDeclaration()
		{
			if (TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder builder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if (builder != null)
				{
					builder.SetTabs(GetBaseTabCount());
					builder.GenerateProperty(TYPE, BUILDER);
				}
			}
			if (TYPE.GetInterfaces().Count > 0)
			{
				DelegatingBuilder builder = null;
				IEnumerator iter = TYPE.GetInterfaces().GetEnumerator();
				// Only the first interface whose builder resolves is used. The loop stops there,
				// and later interfaces are not consulted.
				while (iter.MoveNext())
				{
					TypeInfo iinfo = (TypeInfo) iter.Current;
					builder = EntityResolver.FindBuilder(iinfo.GetNamespace() + "." + iinfo.GetName());
					if (builder != null)
					{
						break;
					}
				}
				
				if (builder != null)
				{
					builder.SetTabs(GetBaseTabCount());
					builder.GenerateProperty(TYPE, BUILDER);
				}
			}//end interface
		}
		
		public void DelegateMethodDeclaration()
		{
			if (TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder builder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if (builder != null)
				{
					builder.SetTabs(GetBaseTabCount());
					builder.GenerateMethod(TYPE, BUILDER);
				}
			}
			if (TYPE.GetInterfaces().Count > 0)
			{
				// Same first-match rule as for properties: at most one interface builder generates
				// methods.
				DelegatingBuilder builder = null;
				IEnumerator iter = TYPE.GetInterfaces().GetEnumerator();
				while (iter.MoveNext())
				{
					TypeInfo iinfo = (TypeInfo) iter.Current;
					builder = EntityResolver.FindBuilder(iinfo.GetNamespace() + "." + iinfo.GetName());
					if (builder != null)
					{
						break;
					}
				}
				if (builder != null)
				{
					builder.SetTabs(GetBaseTabCount());
					builder.GenerateMethod(TYPE, BUILDER);
				}
			}//end interface
		}
		
		/// <summary>
		/// Writes "[Name(p1,p2)]" on its own line. With no properties it still writes empty
		/// parentheses, such as "[Name()]".
		/// </summary>
		public static void FormatAttributeItem(StringBuilder builder,AttributeInfo attribute)
		{
			WriteTabs(builder);
			builder.Append("[" + attribute.GetAttribute() + "(");

			ArrayList aprops = attribute.GetProperties();
			for (int i = 0; i < aprops.Count; i++)
			{
				if (i > 0) 
				{
					builder.Append(",");
				}
				builder.Append((String) aprops[i]);
			}

			builder.Append(")]\r\n");
		}
		
		public void FormatFieldItem(StringBuilder builder,FieldInfo field)
		{
			if (field.GetAttributes().Count > 0)
			{
				IEnumerator iter = field.GetAttributes().GetEnumerator();
				while(iter.MoveNext())
				{
					AttributeInfo attrib = (AttributeInfo) iter.Current;
					FormatAttributeItem(builder,attrib);
				}//end for each attribute
			}
			WriteTabs(builder);
			// A field with no type is declared as object so that the line still compiles.
			String type = field.GetFieldType();
			if (type == null)
			{
				type = "object";
			}
			builder.Append(field.GetModifier()+ " " + type + " " + field.GetName());
			builder.Append(";\r\n");
		}

		/// <summary>
		/// The getter body returns the backing field. For example, field count of type int with
		/// method getCount gives "public int getCount()" containing "return count;". PushTab and
		/// PopTab must stay paired, or every later line shifts.
		/// </summary>
		public static void FormatGetMethodItem(StringBuilder builder,MethodInfo meth)
		{
			builder.Append("\r\n");
			WriteTabs(builder);
			builder.Append("public " + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append(meth.GetName());
			builder.Append("()\r\n");
			WriteTabs(builder);
			builder.Append("{\r\n");
			PushTab();
			WriteTabs(builder);
			builder.Append("return " + meth.GetFieldInfo().GetName());
			builder.Append(";\r\n");
			
			PopTab();
			WriteTabs(builder);
			builder.Append("}\r\n");
		}//end format file

		/// <summary>
		/// The setter takes one parameter named param, of the field's type, and assigns it to the
		/// backing field.
		/// </summary>
		public static void FormatSetMethodItem(StringBuilder builder,MethodInfo meth)
		{
			builder.Append("\r\n");
			WriteTabs(builder);
			builder.Append("public void ");
			builder.Append(meth.GetName());
			builder.Append("(" + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append("param)\r\n");
			WriteTabs(builder);
			builder.Append("{\r\n");
			PushTab();
			WriteTabs(builder);
			builder.Append(meth.GetFieldInfo().GetName() + " = param");
			builder.Append(";\r\n");
			
			PopTab();
			WriteTabs(builder);
			builder.Append("}\r\n");
		}//end format set file
		
		/// <summary>
		/// Interface members have no access modifier and end in a semicolon instead of a body.
		/// </summary>
		public  void FormatInterfaceGetMethod(StringBuilder builder,MethodInfo meth)
		{
			builder.Append("\r\n");
			WriteTabs(builder);
			builder.Append(meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append(meth.GetName());
			builder.Append("();\r\n");
		}

		public  void FormatInterfaceSetMethod(StringBuilder builder,MethodInfo meth)
		{
			builder.Append("\r\n");
			WriteTabs(builder);
			builder.Append("void ");
			builder.Append(meth.GetName());
			builder.Append("(" + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append("param);\r\n");
		}//end format interface file
		
		/// <summary>
		/// The property name is the stored name with its first letter raised, while get and set use
		/// the field name. For example, field count yields property Count backed by count.
		/// </summary>
		public static void FormatPropertyItem(StringBuilder builder,PropertyInfo prop)
		{
			builder.Append("\r\n");
			if (prop.GetAttributes().Count > 0)
			{
				IEnumerator iter = prop.GetAttributes().GetEnumerator();
				while(iter.MoveNext())
				{
					AttributeInfo attrib = (AttributeInfo) iter.Current;
					FormatAttributeItem(builder,attrib);
				}//end for each attribute
			}
			WriteTabs(builder);
			builder.Append("public " + prop.GetFieldInfo().GetFieldType() + " ");
			builder.Append(StringUtil.UpperFirstChar(prop.GetName()) + "\r\n");
			WriteTabs(builder);
			builder.Append("{\r\n");
			PushTab();
			WriteTabs(builder);
			builder.Append("get { ");
			builder.Append("return " + prop.GetFieldInfo().GetName());
			builder.Append("; }\r\n");
			WriteTabs(builder);
			builder.Append("set { ");
			builder.Append(prop.GetFieldInfo().GetName() + " = value");
			builder.Append("; }\r\n");

			PopTab();
			WriteTabs(builder);
			builder.Append("}\r\n");
		}

	}	//end TypeBuilder
}
