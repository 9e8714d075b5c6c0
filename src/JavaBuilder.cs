/*
 * Emits source text for one TypeInfo into a StringBuilder: license text, package line and imports
 * come first. After them comes either an enum body or a class or interface body with fields, a
 * no-argument constructor, accessor methods and content from other builders. GenerateSource stores
 * the type and starts the chain, and each Generate method appends to BUILDER in turn, so the call
 * order fixes the layout of the output. Indentation lives in the static tab counter of
 * AbstractBuilder, so every PushTab needs a matching PopTab. When a delegate flag is set, that
 * part of the output is handed to DelegatingBuilder instances found by base class or interface
 * name.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using beldato.dingo.types;
using beldato.dingo.generator;
using beldato.dingo.reflection;

namespace beldato.dingo.builder
{
	public class JavaBuilder : AbstractBuilder, Builder
	{
		/// <summary>
		/// Output buffer; GenerateSource with a builder argument replaces it, so ToSourceString and
		/// SaveSource then read the caller's buffer.
		/// </summary>
		internal StringBuilder BUILDER = new StringBuilder();
		internal String BASEDIR = null;
		/// <summary>
		/// Type being generated; every Generate method reads it, so GenerateSource must set it
		/// before any of them run.
		/// </summary>
		internal TypeInfo TYPE = null;
		private bool HASPREPROCESS = false;
		private bool HASPOSTPROCESS = false;
		/// <summary>
		/// When true, the matching declarations come from registered DelegatingBuilder instances
		/// instead of the built-in formatting; the three Set methods must be called before
		/// generating.
		/// </summary>
		protected bool DELEGATEFIELD = false;
		protected bool DELEGATEMETHODGEN = false;
		protected bool DELEGATEPROPGEN = false;

		/**
		 * constructor
		 */
		public JavaBuilder()
		{
		}

		public String ToSourceString()
		{
			return BUILDER.ToString();
		}

		public bool SaveSource(String path)
		{
			// Opens with append false, so an existing file at path is overwritten.
			StreamWriter writer = new StreamWriter(path, false);
			if(writer != null)
			{
				writer.Write(BUILDER.ToString());
				writer.Close();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Any other object returns false and leaves TYPE and the buffer unchanged.
		/// </summary>
		public bool GenerateSource(Object type)
		{
			if(type is TypeInfo)
			{
				TYPE = (TypeInfo) type;
				GenerateClassFromType();
				return true;
			}
			return false;
		}

		public bool GenerateSource(Object type, StringBuilder builder)
		{
			// The buffer is not cleared here, so text appends after whatever the caller left in
			// it; JavaCompiler clears its buffer after each save.
			BUILDER = builder;
			return GenerateSource(type);
		}

		public bool SupportsType(Object infotype)
		{
			if(infotype is TypeInfo)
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

		public void GenerateClassFromType()
		{
			GenerateLicense();
			GeneratePackageDeclaration();
		}

		/// <summary>
		/// Writes the package line from the type's namespace, then the imports, then the enum or
		/// class body; enums get only their constant names, with no constructor or methods.
		/// </summary>
		public void GeneratePackageDeclaration()
		{
			BUILDER.Append("package " + TYPE.GetNamespace() + ";\r\n");
			GenerateUsingDeclaration();
			if(!TYPE.GetIsEnum())
			{
				GenerateClassDeclaration();
			}
			else
			{
				GenerateEnumClass();
			}
		}

		public void GenerateLicense()
		{
			BUILDER.Append(GeneratorDefaults.DEFAULT_LICENSE);
		}

		public void GenerateUsingDeclaration()
		{
			if(TYPE.HasUsing())
			{
				IEnumerator usings = TYPE.GetUsing().GetEnumerator();
				while(usings.MoveNext())
				{
					BUILDER.Append("import " + (String) usings.Current + ";\r\n");
				}
			}
			// Each implemented interface is imported by namespace plus "." plus name, so the
			// implements clause can use the short name.
			if(TYPE.GetInterfaces().Count > 0)
			{
				IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
				while(interfaces.MoveNext())
				{
					TypeInfo iface = (TypeInfo) interfaces.Current;
					BUILDER.Append("import " + iface.GetNamespace() + "." + iface.GetName() + ";\r\n");
				}
			}
			BUILDER.Append("\r\n");
		}

		public void GenerateClassDeclaration()
		{
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append(TYPE.GetModifier() + " ");
			// Branch order matters: a type flagged both abstract and interface is written as an
			// abstract class. An interface name never gets the suffix, and a null suffix
			// concatenated in C# adds nothing.
			if(TYPE.isAbstract)
			{
				BUILDER.Append("abstract class " + TYPE.GetName() + TYPE.getSuffix() + " ");
			}
			else if(TYPE.isInterface)
			{
				BUILDER.Append("interface " + TYPE.GetName() + " ");
			}
			else if(TYPE.getSuffix() != null)
			{
				BUILDER.Append("class " + TYPE.GetName() + TYPE.getSuffix() + " ");
			}
			else
			{
				BUILDER.Append("class " + TYPE.GetName() + " ");
			}
			if(TYPE.HasParent() || TYPE.HasInterface())
			{
				bool needComma = false;
				// extends is written only for a non-empty base class name; the implements list
				// joins short interface names with ", ", so interfaces A and B give " implements
				// A, B".
				if(TYPE.GetBaseClass() != null && TYPE.GetBaseClass().Length > 0)
				{
					BUILDER.Append("extends ");
					BUILDER.Append(TYPE.GetBaseClass());
				}
				if(TYPE.GetInterfaces().Count > 0)
				{
					BUILDER.Append(" implements ");
					IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
					while(interfaces.MoveNext())
					{
						if(needComma)
						{
							BUILDER.Append(", ");
						}
						BUILDER.Append(((TypeInfo) interfaces.Current).GetName());
						needComma = true;
					}
				}
			}
			BUILDER.Append("\r\n");
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append("{\r\n");
			// Members inside the braces are indented one level deeper; PopTab before the closing
			// brace restores the level of the declaration line.
			AbstractBuilder.PushTab();
			GenerateFieldDelcaration();
			GenerateConstructor();
			GenerateMethodDeclaration();
			GenerateSupportingContent();
			AbstractBuilder.PopTab();
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append("}\r\n");
		}

		public void GenerateEnumClass()
		{
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append(TYPE.GetModifier() + " enum " + TYPE.GetName() + "\r\n");
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append("{\r\n");
			AbstractBuilder.PushTab();
			ArrayList fields = TYPE.GetFields();
			// Constants are joined so no comma trails the last: fields A, B, C give "A,", "B," and
			// "C" on separate lines, then a line break. An empty field list gives just the braces.
			for(int idx = 0; idx < fields.Count; idx++)
			{
				if(idx > 0)
				{
					BUILDER.Append(",\r\n");
				}
				AbstractBuilder.WriteTabs(BUILDER);
				FieldInfo finfo = (FieldInfo) fields[idx];
				BUILDER.Append(finfo.GetName());
			}
			BUILDER.Append("\r\n");
			AbstractBuilder.PopTab();
			AbstractBuilder.WriteTabs(BUILDER);
			BUILDER.Append("}\r\n");
		}

		public void GenerateConstructor()
		{
			// Interfaces get no constructor; other types get an empty no-argument constructor with
			// the type's own modifier, its name including the suffix so it matches the class name
			// written by GenerateClassDeclaration.
			if(!TYPE.GetIsInterface())
			{
				AbstractBuilder.WriteTabs(BUILDER);
				BUILDER.Append(TYPE.GetModifier() + " " + TYPE.GetName());
				if(TYPE.getSuffix() != null)
				{
					BUILDER.Append(TYPE.getSuffix());
				}
				BUILDER.Append("()\r\n");
				AbstractBuilder.WriteTabs(BUILDER);
				BUILDER.Append("{\r\n");
				AbstractBuilder.WriteTabs(BUILDER);
				BUILDER.Append("}\r\n");
			}
		}

		public void GenerateFieldDelcaration()
		{
			if(!TYPE.GetIsInterface() && TYPE.GetFields().Count > 0)
			{
				// Without field delegation each field is written directly, followed by a blank
				// line; with it, delegated builders write the fields instead.
				if(!DELEGATEFIELD)
				{
					IEnumerator fields = TYPE.GetFields().GetEnumerator();
					while(fields.MoveNext())
					{
						FieldInfo finfo = (FieldInfo) fields.Current;
						FormatFieldItem(BUILDER, finfo);
					}
					BUILDER.Append("\r\n");
					return;
				}
				DelegateFieldDeclaration();
			}
		}

		public void GeneratePropertyDeclaration()
		{
			// Falls through to delegation for interfaces, for types with no properties and when
			// property delegation is on.
			if(!TYPE.GetIsInterface() && TYPE.GetProperties().Count > 0 && !DELEGATEPROPGEN)
			{
				IEnumerator props = TYPE.GetProperties().GetEnumerator();
				while(props.MoveNext())
				{
					PropertyInfo pinfo = (PropertyInfo) props.Current;
					// A property whose capitalized name equals the type name gets a leading
					// underscore: property "order" on type "Order" becomes "_order". This changes
					// the PropertyInfo itself, so later readers see the new name.
					if(StringUtil.UpperFirstChar(pinfo.NAME) == TYPE.GetName())
					{
						pinfo.NAME = "_" + pinfo.NAME;
					}
					FormatPropertyItem(BUILDER, pinfo);
				}
				BUILDER.Append("\r\n");
				return;
			}
			DelegatePropertyDeclaration();
		}

		public void GenerateMethodDeclaration()
		{
			if(!TYPE.GetIsInterface())
			{
				// For classes, any method that is not a getter is written as a setter. An empty
				// method list also goes to DelegateMethodDeclaration.
				if(TYPE.GetMethods().Count > 0 && !DELEGATEMETHODGEN)
				{
					IEnumerator methods = TYPE.GetMethods().GetEnumerator();
					while(methods.MoveNext())
					{
						MethodInfo minfo = (MethodInfo) methods.Current;
						if(minfo.GetIsGet())
						{
							FormatGetMethodItem(BUILDER, minfo);
						}
						else
						{
							FormatSetMethodItem(BUILDER, minfo);
						}
					}
					return;
				}
				DelegateMethodDeclaration();
				return;
			}
			// Interfaces ignore the method delegation flag and always get bodiless signatures.
			IEnumerator imethods = TYPE.GetMethods().GetEnumerator();
			while(imethods.MoveNext())
			{
				MethodInfo iminfo = (MethodInfo) imethods.Current;
				if(iminfo.GetIsGet())
				{
					FormatInterfaceGetMethod(BUILDER, iminfo);
				}
				else
				{
					FormatInterfaceSetMethod(BUILDER, iminfo);
				}
			}
		}

		public void GenerateSupportingContent()
		{
			if(!TYPE.GetIsInterface())
			{
				// Runs for classes only. The base builder is looked up by the base class string as
				// given, and interface builders by namespace plus "." plus name; each appends its
				// supporting methods at the current indentation.
				if(TYPE.GetBaseClass() != null || TYPE.GetInterfaces().Count > 0)
				{
					if(TYPE.GetBaseClass() != null)
					{
						DelegatingBuilder baseBuilder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
						if(baseBuilder != null)
						{
							baseBuilder.SetTabs(GetBaseTabCount());
							baseBuilder.GenerateSupportingMethods(TYPE, BUILDER);
						}
					}
					if(TYPE.GetInterfaces().Count > 0)
					{
						IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
						while(interfaces.MoveNext())
						{
							TypeInfo iface = (TypeInfo) interfaces.Current;
							DelegatingBuilder ifaceBuilder = EntityResolver.FindBuilder(iface.GetNamespace() + "." + iface.GetName());
							if(ifaceBuilder != null)
							{
								ifaceBuilder.SetTabs(GetBaseTabCount());
								ifaceBuilder.GenerateSupportingMethods(TYPE, BUILDER);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike the property and method variants, every interface with a registered builder
		/// writes fields, after the base class builder.
		/// </summary>
		public void DelegateFieldDeclaration()
		{
			if(TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder baseBuilder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if(baseBuilder != null)
				{
					baseBuilder.SetTabs(GetBaseTabCount());
					baseBuilder.GenerateField(TYPE, BUILDER);
				}
			}
			if(TYPE.GetInterfaces().Count > 0)
			{
				IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
				while(interfaces.MoveNext())
				{
					TypeInfo iface = (TypeInfo) interfaces.Current;
					DelegatingBuilder ifaceBuilder = EntityResolver.FindBuilder(iface.GetNamespace() + "." + iface.GetName());
					if(ifaceBuilder != null)
					{
						ifaceBuilder.SetTabs(GetBaseTabCount());
						ifaceBuilder.GenerateField(TYPE, BUILDER);
					}
				}
			}
		}

		public void DelegatePropertyDeclaration()
		{
			if(TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder baseBuilder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if(baseBuilder != null)
				{
					baseBuilder.SetTabs(GetBaseTabCount());
					baseBuilder.GenerateProperty(TYPE, BUILDER);
				}
			}
			if(TYPE.GetInterfaces().Count > 0)
			{
				// Only the first interface that has a registered builder is used; later interfaces
				// are skipped even if they have builders too.
				DelegatingBuilder ifaceBuilder = null;
				IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
				while(interfaces.MoveNext())
				{
					TypeInfo iface = (TypeInfo) interfaces.Current;
					ifaceBuilder = EntityResolver.FindBuilder(iface.GetNamespace() + "." + iface.GetName());
					if(ifaceBuilder != null)
					{
						break;
					}
				}
				if(ifaceBuilder != null)
				{
					ifaceBuilder.SetTabs(GetBaseTabCount());
					ifaceBuilder.GenerateProperty(TYPE, BUILDER);
				}
			}
		}

		public void DelegateMethodDeclaration()
		{
			if(TYPE.GetBaseClass() != null)
			{
				DelegatingBuilder baseBuilder = EntityResolver.FindBuilder(TYPE.GetBaseClass());
				if(baseBuilder != null)
				{
					baseBuilder.SetTabs(GetBaseTabCount());
					baseBuilder.GenerateMethod(TYPE, BUILDER);
				}
			}
			if(TYPE.GetInterfaces().Count > 0)
			{
				DelegatingBuilder ifaceBuilder = null;
				IEnumerator interfaces = TYPE.GetInterfaces().GetEnumerator();
				while(interfaces.MoveNext())
				{
					TypeInfo iface = (TypeInfo) interfaces.Current;
					ifaceBuilder = EntityResolver.FindBuilder(iface.GetNamespace() + "." + iface.GetName());
					if(ifaceBuilder != null)
					{
						break;
					}
				}
				if(ifaceBuilder != null)
				{
					ifaceBuilder.SetTabs(GetBaseTabCount());
					ifaceBuilder.GenerateMethod(TYPE, BUILDER);
				}
			}
		}

		public static void FormatAttributeItem(StringBuilder builder, AttributeInfo attribute)
		{
			AbstractBuilder.WriteTabs(builder);
			// Properties are joined with a comma and no space: attribute "Name" with properties
			// "a=1" and "b" gives "[Name(a=1,b)]". No properties gives "[Name()]".
			builder.Append("[" + attribute.GetAttribute() + "(");
			ArrayList props = attribute.GetProperties();
			for(int idx = 0; idx < props.Count; idx++)
			{
				if(idx > 0)
				{
					builder.Append(",");
				}
				builder.Append((String) props[idx]);
			}
			builder.Append(")]\r\n");
		}

		public void FormatFieldItem(StringBuilder builder, FieldInfo field)
		{
			AbstractBuilder.WriteTabs(builder);
			String fieldType = field.GetFieldType();
			// A field with no declared type is written as Object.
			if(fieldType == null)
			{
				fieldType = "Object";
			}
			builder.Append(field.GetModifier() + " " + fieldType + " " + field.GetName());
			builder.Append(";\r\n");
		}

		public static void FormatGetMethodItem(StringBuilder builder, MethodInfo meth)
		{
			builder.Append("\r\n");
			AbstractBuilder.WriteTabs(builder);
			// Field "city" of type String and method name "getCity" give "public String getCity()"
			// with body "return city;". The tab is pushed for the body line and popped before the
			// closing brace.
			builder.Append("public " + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append(meth.GetName());
			builder.Append("()\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("{\r\n");
			AbstractBuilder.PushTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append("return " + meth.GetFieldInfo().GetName());
			builder.Append(";\r\n");
			AbstractBuilder.PopTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append("}\r\n");
		}

		public static void FormatSetMethodItem(StringBuilder builder, MethodInfo meth)
		{
			builder.Append("\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("public void ");
			builder.Append(meth.GetName());
			// The parameter is always named param: "public void setCity(String param)" with body
			// "city = param;".
			builder.Append("(" + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append("param)\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("{\r\n");
			AbstractBuilder.PushTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append(meth.GetFieldInfo().GetName() + " = param");
			builder.Append(";\r\n");
			AbstractBuilder.PopTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append("}\r\n");
		}

		public void FormatInterfaceGetMethod(StringBuilder builder, MethodInfo meth)
		{
			builder.Append("\r\n");
			AbstractBuilder.WriteTabs(builder);
			// Interface members are written as signatures ending in a semicolon, with no modifier
			// or body.
			builder.Append(meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append(meth.GetName());
			builder.Append("();\r\n");
		}

		public void FormatInterfaceSetMethod(StringBuilder builder, MethodInfo meth)
		{
			builder.Append("\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("void ");
			builder.Append(meth.GetName());
			builder.Append("(" + meth.GetFieldInfo().GetFieldType() + " ");
			builder.Append("param);\r\n");
		}

		public static void FormatPropertyItem(StringBuilder builder, PropertyInfo prop)
		{
			builder.Append("\r\n");
			// Each attribute goes on its own line above the property.
			if(prop.GetAttributes().Count > 0)
			{
				IEnumerator attrs = prop.GetAttributes().GetEnumerator();
				while(attrs.MoveNext())
				{
					AttributeInfo ainfo = (AttributeInfo) attrs.Current;
					FormatAttributeItem(builder, ainfo);
				}
			}
			AbstractBuilder.WriteTabs(builder);
			builder.Append("public " + prop.GetFieldInfo().GetFieldType() + " ");
			// The property name is written with its first character upper-cased; the getter
			// returns the backing field and the setter assigns value to it.
			builder.Append(StringUtil.UpperFirstChar(prop.GetName()) + "\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("{\r\n");
			AbstractBuilder.PushTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append("get { ");
			builder.Append("return " + prop.GetFieldInfo().GetName());
			builder.Append("; }\r\n");
			AbstractBuilder.WriteTabs(builder);
			builder.Append("set { ");
			builder.Append(prop.GetFieldInfo().GetName() + " = value");
			builder.Append("; }\r\n");
			AbstractBuilder.PopTab();
			AbstractBuilder.WriteTabs(builder);
			builder.Append("}\r\n");
		}
	}
}
