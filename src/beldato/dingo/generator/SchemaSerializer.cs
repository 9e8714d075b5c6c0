/*
 * Reads an XML Schema file, together with every file it includes or imports, and turns its complex
 * types, enumerated simple types and top-level elements into TypeInfo objects. ReadSchema
 * deserializes each file once and files every top-level declaration into DECLARATIONS and into
 * tables keyed by local name. Parse then makes two passes over DECLARATIONS: the first creates an
 * empty class for each complex type and an enum for each enumerated simple type, and the second
 * adds bases, fields and attributes and creates classes for elements. Fields are resolved through
 * the tables, and all of this state is reset at the start of each Parse.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using beldato.dingo.builder;
using beldato.dingo.types;
using beldato.dingo.w3c;

namespace beldato.dingo.generator
{
	//<summary>SchemaSerializer reads an XML Schema into the w3c classes and turns its
	//types into the TypeInfo objects that the builders write.</summary>
	public class SchemaSerializer : IModelReader
	{
		/// <summary>
		/// Optional sink for progress messages; when it is null, Log writes nothing.
		/// </summary>
		public StreamWriter LOG = null;
		/// <summary>
		/// One serializer for the schema root class, built once and shared by every instance.
		/// </summary>
		internal static XmlSerializer READER = new XmlSerializer(typeof(schema));
		/// <summary>
		/// Every generated TypeInfo in creation order; with interfaces on, each interface is added
		/// just before its class.
		/// </summary>
		internal ArrayList TYPES = new ArrayList();
		/// <summary>
		/// Top-level declarations of all files read; a file's declarations come before those of the
		/// files it includes, since Items1 is walked before Items.
		/// </summary>
		internal ArrayList DECLARATIONS = new ArrayList();
		/// <summary>
		/// Class and enum TypeInfo by class name; assigning a name again replaces the entry, while
		/// TYPES keeps both.
		/// </summary>
		internal Hashtable CLASSES = new Hashtable();
		internal Hashtable INTERFACES = new Hashtable();
		/// <summary>
		/// These tables use only the local name, without namespace, so a later file's declaration
		/// of the same name replaces an earlier one.
		/// </summary>
		internal Hashtable COMPLEX_TYPES = new Hashtable();
		internal Hashtable SIMPLE_TYPES = new Hashtable();
		internal Hashtable GROUPS = new Hashtable();
		internal Hashtable ATTRIBUTE_GROUPS = new Hashtable();
		internal Hashtable ELEMENTS = new Hashtable();
		internal Hashtable ATTRIBUTES = new Hashtable();
		/// <summary>
		/// Full paths already read; this stops a file being read twice and ends include cycles.
		/// </summary>
		internal Hashtable FILES = new Hashtable();

		public ArrayList Parse(String file)
		{
			// A new list rather than Clear, so a list returned by an earlier Parse is left
			// unchanged.
			TYPES = new ArrayList();
			DECLARATIONS.Clear();
			CLASSES.Clear();
			INTERFACES.Clear();
			COMPLEX_TYPES.Clear();
			SIMPLE_TYPES.Clear();
			GROUPS.Clear();
			ATTRIBUTE_GROUPS.Clear();
			ELEMENTS.Clear();
			ATTRIBUTES.Clear();
			FILES.Clear();
			// The full path makes the same file reached by different relative paths match one
			// FILES key.
			ReadSchema(Path.GetFullPath(file), false);
			// the named types first, so that a base type is known before its extensions
			IEnumerator iter = DECLARATIONS.GetEnumerator();
			while (iter.MoveNext())
			{
				// Simple types without enumeration facets create no type; MapType resolves them to
				// their base type instead.
				if (iter.Current is simpleType && IsEnum((simpleType) iter.Current))
				{
					CreateEnum((simpleType) iter.Current);
				}
				else if (iter.Current is complexType)
				{
					// Only the empty TypeInfo is made here, so that in the second pass SetBase can
					// find a base class in CLASSES, wherever it is declared.
					NewClass(ClassName(((complexType) iter.Current).name), (complexType) iter.Current);
				}
			}
			iter = DECLARATIONS.GetEnumerator();
			while (iter.MoveNext())
			{
				if (iter.Current is complexType)
				{
					complexType ct = (complexType) iter.Current;
					FillClass(ClassName(ct.name), ct);
				}
				else if (iter.Current is element)
				{
					element elem = (element) iter.Current;
					if (elem.Item is complexType)
					{
						// An element with an inline complex type gets a class named after the
						// element, e.g. element "order" gives "Order", unless that class exists
						// already.
						CreateClass(elem.name, (complexType) elem.Item);
					}
					else if (GeneratorDefaults.ELEMENT_EXTEND_BASETYPE && elem.type != null && COMPLEX_TYPES.ContainsKey(elem.type.Name)
						&& !CLASSES.ContainsKey(ClassName(elem.name)))
					{
						NewClass(ClassName(elem.name), null);
						SetBase(ClassName(elem.name), elem.type);
					}
				}
			}
			Log("converted " + TYPES.Count + " types from " + file);
			return TYPES;
		}

		public ArrayList GetConvertedTypes()
		{
			return TYPES;
		}

		internal void ReadSchema(String path, bool imported)
		{
			// Each file is read at most once per Parse.
			if (FILES.ContainsKey(path))
			{
				return;
			}
			FILES[path] = path;
			StreamReader reader = new StreamReader(path);
			schema xsd = (schema) READER.Deserialize(reader);
			reader.Close();
			Log("read the schema " + path);
			// Items1 holds the declarations, and Items holds include, import and annotation
			// children.
			if (xsd.Items1 != null)
			{
				foreach (annotated item in xsd.Items1)
				{
					DECLARATIONS.Add(item);
					if (item is complexType)
					{
						complexType ct = (complexType) item;
						COMPLEX_TYPES[ct.name] = ct;
						// Both include and import pass true, so only complex types from the top
						// file stay unmarked; the others take the namespace of the file they came
						// from.
						if (imported)
						{
							ct.setImported(true);
							ct.setTargetNameSpace(xsd.targetNamespace);
						}
					}
					else if (item is simpleType)
					{
						SIMPLE_TYPES[((simpleType) item).name] = item;
					}
					else if (item is group)
					{
						GROUPS[((group) item).name] = item;
					}
					else if (item is attributeGroup)
					{
						ATTRIBUTE_GROUPS[((attributeGroup) item).name] = item;
					}
					else if (item is element)
					{
						ELEMENTS[((element) item).name] = item;
					}
					else if (item is attribute)
					{
						ATTRIBUTES[((attribute) item).name] = item;
					}
				}
			}
			if (xsd.Items != null)
			{
				foreach (Object item in xsd.Items)
				{
					// Schema-level appinfo may name a base class and interfaces for the whole
					// schema; these are handed to TypeFactory.
					if (item is annotation && GeneratorDefaults.USE_JXB_EXTEND && ((annotation) item).appinfo != null)
					{
						foreach (appinfo info in ((annotation) item).appinfo)
						{
							String baseClass = info.FindXJCBaseclass();
							if (baseClass != null && baseClass.Length > 0)
							{
								TypeFactory.SetBassClassForSchema(baseClass);
							}
							String[] names = info.FindAllXJCInterface();
							if (names != null)
							{
								foreach (String name in names)
								{
									TypeFactory.AddInterfaceForSchema(name);
								}
							}
						}
					}
					String location = null;
					if (item is include)
					{
						location = ((include) item).schemaLocation;
					}
					else if (item is import)
					{
						location = ((import) item).schemaLocation;
					}
					if (location != null)
					{
						// Relative locations resolve against the including file's folder, e.g.
						// "types/b.xsd" from a file in "schemas" gives "schemas/types/b.xsd"; an
						// absolute location is kept as is by Path.Combine.
						String included = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), location));
						if (File.Exists(included))
						{
							ReadSchema(included, true);
						}
						else
						{
							// A missing file is only logged, and reading goes on.
							Log("could not find the schema " + location);
						}
					}
				}
			}
		}//end read schema

		/// <summary>
		/// Returns the class name in both cases, so callers can use it as a field type; an existing
		/// class is not filled again.
		/// </summary>
		internal String CreateClass(String name, complexType ct)
		{
			String cname = ClassName(name);
			if (!CLASSES.ContainsKey(cname))
			{
				NewClass(cname, ct);
				FillClass(cname, ct);
			}
			return cname;
		}

		internal void NewClass(String cname, complexType ct)
		{
			// The element classes pass a null complex type, so they are never abstract.
			bool abstrct = GeneratorDefaults.USE_ABSTRACT_CLASSES && ct != null && ct.@abstract;
			TypeInfo info = TypeFactory.NewTypeInfo(GeneratorDefaults.DEFAULT_NAMESPACE, cname, false, abstrct, null);
			// The interface takes the plain name, and the class gets the suffix "Impl" and
			// implements it.
			if (GeneratorDefaults.USE_INTERFACES)
			{
				TypeInfo iface = TypeFactory.NewTypeInfo(GeneratorDefaults.DEFAULT_NAMESPACE, cname, true, false, null);
				INTERFACES[cname] = iface;
				TYPES.Add(iface);
				info.setSuffix("Impl");
				info.AddInterface(iface);
			}
			if (GeneratorDefaults.SUPPORT_XML_SERIALIZER && ConversionUtil.LANGUAGE_TYPE == 0)
			{
				info.AddUsing("System.Xml.Serialization");
			}
			// A class of the same name stored before is replaced here without a check.
			CLASSES[cname] = info;
			TYPES.Add(info);
		}

		internal void FillClass(String cname, complexType ct)
		{
			// A base given in appinfo is set first, so an extension base set below by SetBase
			// overrides it; among several appinfo entries the last non-empty one wins.
			if (GeneratorDefaults.USE_JXB_EXTEND && ct.annotation != null && ct.annotation.appinfo != null)
			{
				foreach (appinfo info in ct.annotation.appinfo)
				{
					String extend = info.FindJXBExtendValue();
					if (extend != null && extend.Length > 0)
					{
						((TypeInfo) CLASSES[cname]).SetBaseClass(extend);
					}
				}
			}
			if (ct.Item is complexContent)
			{
				annotated content = ((complexContent) ct.Item).Item;
				if (content is extensionType)
				{
					extensionType ext = (extensionType) content;
					SetBase(cname, ext.@base);
					// Only the extension's own particles and attributes become fields; inherited
					// ones come through the base class.
					AddContent(cname, new group[] {ext.sequence, ext.choice, ext.all, ext.group}, ext.localAttributes, ext.Items);
				}
				else if (content is restrictionType)
				{
					restrictionType res = (restrictionType) content;
					// A restriction of anyType is treated as plain content, and any other
					// restriction only sets the base, ignoring the restricted particles.
					if (res.@base.Name == "anyType")
					{
						AddContent(cname, new group[] {res.sequence, res.choice, res.all, res.group}, res.localAttributes, res.Items);
					}
					else
					{
						SetBase(cname, res.@base);
					}
				}
			}
			else if (ct.Item is simpleContent && ((simpleContent) ct.Item).Item is extensionType)
			{
				extensionType ext = (extensionType) ((simpleContent) ct.Item).Item;
				// Simple content over a complex type inherits from it; over a simple type it gets
				// a "value" field of the mapped type, marked XmlText.
				if (COMPLEX_TYPES.ContainsKey(ext.@base.Name))
				{
					SetBase(cname, ext.@base);
				}
				else
				{
					AddField(cname, "value", MapType(ext.@base), "XmlText", false);
				}
				AddContent(cname, new group[0], ext.localAttributes, ext.Items);
			}
			// Runs for every complex type; particles that are null, as in types built from
			// complexContent, are skipped by AddParticles.
			AddContent(cname, new group[] {ct.sequence, ct.choice, ct.all, ct.groupRef}, ct.attribute, ct.attributeGroup);
		}//end fill class

		internal void SetBase(String cname, XmlQualifiedName baseType)
		{
			// The class must already be in CLASSES, which NewClass ensures.
			TypeInfo info = (TypeInfo) CLASSES[cname];
			String bname = ClassName(baseType.Name);
			// The base takes the class's suffix, so with interfaces on, the class extends the
			// base's suffixed class, while the interface extends the plain name Document.
			info.SetBaseClass(bname + info.getSuffix());
			if (INTERFACES.ContainsKey(cname))
			{
				((TypeInfo) INTERFACES[cname]).SetBaseClass(bname);
			}
			// A base class outside CLASSES, such as one not read, gets no XmlInclude; a known base
			// names the derived class so XmlSerializer can handle derived instances.
			TypeInfo binfo = (TypeInfo) CLASSES[bname];
			if (GeneratorDefaults.SUPPORT_XML_SERIALIZER && binfo != null)
			{
				binfo.createUniqueXmlIncludeAttribute("XmlInclude", info.GetName() + info.getSuffix());
			}
		}

		internal void CreateEnum(simpleType st)
		{
			// Enums are built directly and get no interface, even when interfaces are on; each
			// enumeration value becomes a field with no type, its name passed through CheckName.
			TypeInfo info = new TypeInfo(GeneratorDefaults.DEFAULT_NAMESPACE, ClassName(st.name), false, false, null);
			info.SetIsEnum(true);
			foreach (facet value in st.restriction.enumeration)
			{
				info.AddFieldInfo(new FieldInfo(info, ConversionUtil.CheckName(value.value), null, null));
			}
			CLASSES[info.GetName()] = info;
			TYPES.Add(info);
		}

		internal void AddContent(String cname, group[] particles, attribute[] attributes, annotated[] attributeGroups)
		{
			// Fields are added in this order: particles, then attributes, then attribute groups.
			foreach (group particle in particles)
			{
				AddParticles(cname, particle, false);
			}
			if (attributes != null)
			{
				foreach (attribute attr in attributes)
				{
					attribute decl = attr;
					String name = attr.name;
					// A referenced attribute takes the local name of the reference and, when it is
					// found, the global declaration; otherwise it keeps the reference, which has
					// no type and so maps to string.
					if (attr.@ref != null)
					{
						name = attr.@ref.Name;
						if (ATTRIBUTES.ContainsKey(name))
						{
							decl = (attribute) ATTRIBUTES[name];
						}
					}
					String type = ConversionUtil.ConvertXsdType("string");
					if (decl.type != null)
					{
						type = MapType(decl.type);
					}
					else if (decl.simpleType != null)
					{
						type = SimpleTypeBase(decl.simpleType);
					}
					AddField(cname, name, type, "XmlAttribute", false);
				}
			}
			if (attributeGroups != null)
			{
				foreach (attributeGroup agroup in attributeGroups)
				{
					// Attribute group references are expanded recursively through nested groups,
					// and unknown names are skipped without a log.
					if (agroup.@ref != null && ATTRIBUTE_GROUPS.ContainsKey(agroup.@ref.Name))
					{
						attributeGroup decl = (attributeGroup) ATTRIBUTE_GROUPS[agroup.@ref.Name];
						AddContent(cname, new group[0], decl.attributes, decl.Items);
					}
				}
			}
		}//end add content

		/// <summary>
		/// The many flag is inherited: under a particle with maxOccurs above 1 or "unbounded",
		/// every element below becomes an array, even with maxOccurs 1.
		/// </summary>
		internal void AddParticles(String cname, group particle, bool many)
		{
			if (particle == null)
			{
				return;
			}
			many = many || IsMany(particle.maxOccurs);
			// A group reference is expanded from GROUPS with the reference's own maxOccurs already
			// folded into many.
			if (particle.@ref != null && GROUPS.ContainsKey(particle.@ref.Name))
			{
				AddParticles(cname, (group) GROUPS[particle.@ref.Name], many);
			}
			if (particle.Items != null)
			{
				foreach (annotated item in particle.Items)
				{
					if (item is element)
					{
						AddElement(cname, (element) item, many);
					}
					else
					{
						AddParticles(cname, (group) item, many);
					}
				}
			}
		}

		internal void AddElement(String cname, element elem, bool many)
		{
			element decl = elem;
			String name = elem.name;
			// A referenced element takes the local name of the reference and, when found, the
			// global declaration's type.
			if (elem.@ref != null)
			{
				name = elem.@ref.Name;
				if (ELEMENTS.ContainsKey(name))
				{
					decl = (element) ELEMENTS[name];
				}
			}
			String type = ConversionUtil.ConvertXsdType("anyType");
			bool imported = false;
			if (decl.type != null)
			{
				type = MapType(decl.type);
				// A field is marked imported only for a complex type from an included or imported
				// file.
				imported = COMPLEX_TYPES.ContainsKey(decl.type.Name) && ((complexType) COMPLEX_TYPES[decl.type.Name]).isImported();
			}
			else if (decl.Item is complexType)
			{
				type = CreateClass(name, (complexType) decl.Item);
			}
			else if (decl.Item is simpleType)
			{
				type = SimpleTypeBase((simpleType) decl.Item);
			}
			// The maxOccurs of the local use decides, not that of a referenced declaration, e.g.
			// ref with maxOccurs="5" gives a type ending in "[]".
			if (many || IsMany(elem.maxOccurs))
			{
				type = type + "[]";
			}
			AddField(cname, name, type, "XmlElement", imported);
		}

		internal void AddField(String cname, String name, String type, String xmlKind, bool imported)
		{
			String field = name;
			bool prop = ConversionUtil.LANGUAGE_TYPE == 0;
			if (prop && xmlKind == "XmlAttribute")
			{
				// a C# verbatim name: legal for any attribute name
				field = "@" + name;
			}
			// The same field is created on the interface, when one exists, with the same
			// arguments.
			FieldInfo finfo = ((TypeInfo) CLASSES[cname]).createField(field, type, true, prop, imported);
			if (INTERFACES.ContainsKey(cname))
			{
				((TypeInfo) INTERFACES[cname]).createField(field, type, true, prop, imported);
			}
			// The serializer attribute is added only to a field with no attributes yet, so
			// attributes already present are neither replaced nor doubled.
			if (GeneratorDefaults.SUPPORT_XML_SERIALIZER && finfo.GetAttributes().Count == 0)
			{
				AttributeInfo attr = new AttributeInfo(finfo);
				attr.SetAttribute(xmlKind);
				// XmlText takes no name; the others get the XML node name in quotes as the
				// argument.
				if (xmlKind != "XmlText")
				{
					attr.GetProperties().Add("\"" + finfo.GetXmlNode() + "\"");
				}
				finfo.GetAttributes().Add(attr);
			}
		}//end add field

		//<summary>the type of the output language for a schema type name</summary>
		internal String MapType(XmlQualifiedName name)
		{
			// Built-in schema types with a known conversion come first; a schema-namespace name
			// with no conversion falls through to a class name.
			if (name.Namespace == ConversionUtil.XSD_NAMESPACE && ConversionUtil.ConvertXsdType(name.Name) != null)
			{
				return ConversionUtil.ConvertXsdType(name.Name);
			}
			// Simple types are matched by local name: enums keep their class name, the others
			// resolve to their base, e.g. a code restricting string maps as string.
			if (SIMPLE_TYPES.ContainsKey(name.Name))
			{
				simpleType st = (simpleType) SIMPLE_TYPES[name.Name];
				if (IsEnum(st))
				{
					return ClassName(name.Name);
				}
				return SimpleTypeBase(st);
			}
			return ClassName(name.Name);
		}

		internal String SimpleTypeBase(simpleType st)
		{
			// The restriction's base wins over an inline type; a simple type with no restriction
			// falls back to string.
			if (st.restriction != null && st.restriction.@base != null)
			{
				return MapType(st.restriction.@base);
			}
			if (st.restriction != null && st.restriction.simpleType != null)
			{
				return SimpleTypeBase(st.restriction.simpleType);
			}
			return ConversionUtil.ConvertXsdType("string");
		}

		internal static bool IsEnum(simpleType st)
		{
			return st.restriction != null && st.restriction.enumeration != null;
		}

		internal static bool IsMany(String maxOccurs)
		{
			// True for "unbounded" or an integer above 1; null, "0", "1" and non-numeric text give
			// false.
			int max = 1;
			return maxOccurs == "unbounded" || (Int32.TryParse(maxOccurs, out max) && max > 1);
		}

		internal static String ClassName(String name)
		{
			// Hyphens are removed before the first letter is raised, e.g. "purchase-order" gives
			// "Purchaseorder"; the name must not be null.
			return StringUtil.UpperFirstChar(name.Replace("-", ""));
		}

		internal void Log(String msg)
		{
			if (LOG != null)
			{
				LOG.Write(msg + "\r\n");
			}
		}
	}//end schema serializer
}
