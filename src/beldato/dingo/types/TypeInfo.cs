/*
 * Holds the model of one generated type: names, flags, and lists of attributes, fields, methods,
 * properties and using namespaces that TypeBuilder reads back. The create methods clean up input
 * names and add the new item to the right list. On request, createField also creates a property
 * and a getter and setter pair. The getters return the live lists, so changes made through them
 * change the model.
 */
using System;
using System.Collections;
using beldato.dingo.generator;
using beldato.dingo.reflection;

namespace beldato.dingo.types
{
	//<summary>TypeInfo contains meta info about types.</summary>

	public class TypeInfo
	{
		internal String NAMESPACE = null;
		internal String CLASSNAME = null;
		internal String BASECLASS = null;
		/// <summary>
		/// Added to the class name in the declaration and the constructor. Null means no suffix.
		/// </summary>
		internal String SUFFIX	 = null;
		internal ArrayList INTERFACES = new ArrayList();
		internal bool isInterface = false;
		internal bool isAbstract = false;
		internal bool isEnum = false;
		internal ArrayList ATTRS = new ArrayList();
		internal ArrayList CUSTATTR = new ArrayList();
		internal ArrayList FIELDS = new ArrayList();
		internal ArrayList METHODS = new ArrayList();
		internal ArrayList PROPS = new ArrayList();
		internal ArrayList USING = new ArrayList();
		/// <summary>
		/// Maps "attribute:type" keys to attributes that createUniqueXmlIncludeAttribute already
		/// made, so each pair is created only once.
		/// </summary>
		internal Hashtable UNIQUE_ATTRS = new Hashtable();
		internal String MODIFIER = "public";
		/// <summary>
		/// Prefixes for the accessor method names that createField generates.
		/// </summary>
		internal String GETPREFIX = "get";
		internal String SETPREFIX = "set";
		
		public TypeInfo(String nameSpace,String className,bool intrface,bool abstrct,String modifier)
		{
			init();
			NAMESPACE = nameSpace;
			CLASSNAME = className;
			isInterface = intrface;
			isAbstract = abstrct;
			// A null modifier leaves the default "public" in place.
			if (modifier != null)
			{
				MODIFIER = modifier;
			}
		}
		
		internal void init()
		{
			
		}

		/// <summary>
		/// True only for a non-empty base class name, so an empty string counts as having no
		/// parent.
		/// </summary>
		public bool HasParent()
		{
			if (BASECLASS != null && BASECLASS.Length > 0)
			{
				return true;
			}
			return false;
		}
		
		public bool HasInterface()
		{
			if (INTERFACES.Count > 0)
			{
				return true;
			}
			return false;
		}
		
		public bool HasUsing()
		{
			if (USING.Count > 0)
			{
				return true;
			}
			return false;
		}
		
		public void AddAttribute(AttributeInfo attr)
		{
			ATTRS.Add(attr);
		}

		public void AddCustomAttribute(CustomAttributeInfo cusattr)
		{
			CUSTATTR.Add(cusattr);
		}
		
		public void AddInterface(TypeInfo fullName)
		{
			INTERFACES.Add(fullName);
		}
		
		/// <summary>
		/// ArrayList.Contains compares with Equals, so a field is skipped only if an equal
		/// FieldInfo is already listed. AddInterface and AddMethodInfo do no such check.
		/// </summary>
		public void AddFieldInfo(FieldInfo field)
		{
			if (!FIELDS.Contains(field))
			{
				FIELDS.Add(field);
			}
		}
		
		public void AddMethodInfo(MethodInfo method)
		{
			METHODS.Add(method);
		}
		
		public void AddUsing(String namespaz)
		{
			if (!USING.Contains(namespaz))
			{
				USING.Add(namespaz);
			}
		}
		
		public ArrayList GetAttributes()
		{
			return ATTRS;
		}

		public ArrayList GetCustomAttributes()
		{
			return CUSTATTR;
		}
		
		public String GetBaseClass()
		{
			return BASECLASS;
		}
		
		public ArrayList GetFields()
		{
			return FIELDS;
		}
		
		public ArrayList GetInterfaces()
		{
			return INTERFACES;
		}

		// isInterface
		public bool GetIsInterface()
		{
			return isInterface;
		}
		// isAbstract
		public bool GetIsAbstract()
		{
			return isAbstract;
		}

		public ArrayList GetMethods()
		{
			return METHODS;
		}
		
		// isEnum
		public bool GetIsEnum()
		{
			return isEnum;
		}
		
		public void SetIsEnum(bool isenum)
		{
			isEnum = isenum;
		}
		
		public String GetModifier()
		{
			return MODIFIER;
		}

		// getNamespace
		public String GetNamespace()
		{
			return NAMESPACE;
		}

		//getName
		public String GetName()
		{
			return CLASSNAME;
		}
		
		public ArrayList GetProperties()
		{
			return PROPS;
		}

		public ArrayList GetUsing()
		{
			return USING;
		}
		
		//setAttributes
		public void SetAttributes(ArrayList list)
		{
			// Replaces the list reference, so the caller's list becomes the model's list.
			ATTRS = list;
		}

		public void SetCustomAttributes(ArrayList list)
		{
			CUSTATTR = list;
		}

		//setNewName
		public void SetName(String name)
		{
			CLASSNAME = name;
		}

		//setNamespace
		public void SetNameSpace(String nspace)
		{
			NAMESPACE = nspace;
		}
		
		//setBaseClass
		public void SetBaseClass(String baseName)
		{
			BASECLASS = baseName;
		}
		
		//setIsAbstractClass
		public void SetIsAbstractClass(bool abstr)
		{
			isAbstract = abstr;
		}
		
		//setIsInterface
		public void SetIsInterface(bool intrface)
		{
			isInterface = intrface;
		}
		
		public void SetUsing(ArrayList list)
		{
			USING = list;
		}
		
		public void setSuffix(String suffix)
		{
			SUFFIX = suffix;
		}
		
		public String getSuffix()
		{
			return SUFFIX;
		}
		
		//createAttribute
		public AttributeInfo createAttribute(String attr,bool lookup)
		{
			// With lookup, the name must resolve through Type.GetType; when it does not, that call
			// throws and the exception is passed on. Without lookup, the name is stored as text.
			// Either way the attribute is added to ATTRS.
			if (lookup)
			{
				try
				{
					System.Type attributeType = System.Type.GetType(attr,true);
					AttributeInfo attrib = new AttributeInfo(this);
					ATTRS.Add(attrib);
					attrib.SetSystemClassType(attributeType);
					return attrib;
				}
				catch (Exception err)
				{
					throw err;
				}
			}
			else
			{
				AttributeInfo attrib = new AttributeInfo(this);
				ATTRS.Add(attrib);
				attrib.SetAttribute(attr);
				return attrib;
			}
		}//end create attribute
		
		public AttributeInfo createUniqueXmlIncludeAttribute(String attr, String type)
		{
			// Type names that are not built in are capitalised before the key is formed. For
			// example, attribute N with type "item" uses key "N:Item", and a later call with
			// "Item" returns the same attribute.
			if (!generator.ConversionUtil.IsCSharpLangType(type))
			{
				type = type.Substring(0,1).ToUpper() + type.Substring(1);
			}
			String key = attr + ":" + type;
			if (!UNIQUE_ATTRS.ContainsKey(key))
			{
				AttributeInfo attrib = new AttributeInfo(this);
				ATTRS.Add(attrib);
				attrib.SetAttribute(attr);
				attrib.AddTypeOfProperty(type);
				UNIQUE_ATTRS.Add(key,attrib);
				return attrib;
			}
			else
			{
				return (AttributeInfo) UNIQUE_ATTRS[key];
			}
		}
		
		//createCustomAttribute
		public CustomAttributeInfo createCustomAttribute(String cattr,bool lookup)
		{
			if (lookup)
			{
				try
				{
					System.Type attributeType = System.Type.GetType(cattr,true);
					CustomAttributeInfo attrib = new CustomAttributeInfo(this);
					CUSTATTR.Add(attrib);
					attrib.SetSystemClassType(attributeType);
					return attrib;
				}
				catch (Exception err)
				{
					throw err;
				}
			}
			else
			{
				CustomAttributeInfo attrib = new CustomAttributeInfo(this);
				CUSTATTR.Add(attrib);
				attrib.SetAttribute(cattr);
				return attrib;
			}
		}//end create attribute
		
		//createField
		public FieldInfo createField(String field, String type, bool method, bool prop, bool imported)
		{
			// A field matching the raw input name exactly is returned at once. Otherwise the name
			// is cleaned up and checked again below.
			FieldInfo obj = containField(field);
			if (obj == null)
			{
				//set the xml node
				String xml = field;
				// Names starting with @ keep their case. Other names get a lowercase first letter
				// and may be replaced by ConversionUtil.CheckName. The XML node name keeps the
				// original text minus any leading @.
				if (!field.StartsWith("@"))
				{
					field = field.Substring(0,1).ToLower() + field.Substring(1);
					if (ConversionUtil.CheckName(field) != field)
					{
						field = ConversionUtil.CheckName(field);
					}
				}
				if (xml.StartsWith("@"))
				{
					xml = xml.Substring(1);
				}
				/* need to strip the - character. hate it */
				if (field.IndexOf("-") > -1)
				{
					// Hyphens are removed from both names. For example, field "Order-Id" becomes
					// "order-Id" and then "orderId".
					field = field.Replace("-","");
				}
				if (type.IndexOf("-") > -1)
				{
					type = type.Replace("-","");
				}

				// Type names get a capital first letter unless they are built in, empty or arrays.
				if (!ConversionUtil.IsCSharpLangType(type) && type.Length > 0 && type.IndexOf("[]") < 0)
				{
					type = type.Substring(0,1).ToUpper() + type.Substring(1);
				}
				
				// When the cleaned field name equals the type name, the field is stored with a
				// leading underscore, so the duplicate check must look up that prefixed form.
				obj = containField(field == type ? "_" + field : field);
				if (obj != null)
				{
					return obj;
				}
				if (field == type)
				{
					// add an underscore to the field name
					obj = new FieldInfo(this,"_" + field,type,null);
				}
				else
				{
					obj = new FieldInfo(this,field,type,null);
				}
				
				// For imported fields the XML node name is the type name instead of the field
				// text.
				if (imported)
				{
					xml = type;
				}
				
				obj.SetXmlNode(xml);
				FIELDS.Add(obj);
				// The property and the accessor methods are named from the field name without the
				// underscore prefix.
				if (prop)
				{
					if (field.StartsWith("@"))
					{
						field = builder.StringUtil.UpperFirstChar(field.Substring(1));
					}
				
					PropertyInfo property = createProperty(field,obj);
					if (GeneratorDefaults.SUPPORT_XML_SERIALIZER)
					{
						property.CreateAttributeInfo(GeneratorDefaults.IGNORE_ATTRIBUTE);
					}
				}
				if (method)
				{
					if (field.StartsWith("@"))
					{
						field = field.Substring(1);
					}
					// Accessor names are the prefix plus the name with a raised first letter. For
					// example, orderId gives getOrderId and setOrderId.
					createMethod(GETPREFIX + builder.StringUtil.UpperFirstChar(field),true,false,obj);
					createMethod(SETPREFIX + builder.StringUtil.UpperFirstChar(field),false,true,obj);
				}
			}
			return obj;
		}//end create field info
		
		public MethodInfo createMethod(String name, bool isGet, bool isSet,FieldInfo field)
		{
			MethodInfo obj = new MethodInfo(this,name,field,null,isGet,isSet);
			METHODS.Add(obj);
			return obj;
		}

		public PropertyInfo createProperty(String name, FieldInfo fi)
		{
			PropertyInfo prop = new PropertyInfo(this,name,fi);
			PROPS.Add(prop);
			return prop;
		}//end create properyt

		//containField
		public FieldInfo containField(String name)
		{
			// A linear scan that returns the first field whose name matches exactly, or null when
			// none does.
			FieldInfo obj = null;
			IEnumerator iter = FIELDS.GetEnumerator();
			while (iter.MoveNext())
			{
				FieldInfo field = (FieldInfo) iter.Current;
				if (field.GetName() == name)
				{
					obj = field;
					break;
				}
			}
			return obj;
		}//end contains
	}//end type info
}
