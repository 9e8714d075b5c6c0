using System;
using System.Collections;
using beldato.dingo.reflection;
using beldato.dingo.generator;

namespace beldato.dingo.types
{
/// <summary>
/// Describes a property backed by a field. JavaBuilder writes NAME directly when the property name
/// collides with the type name.
/// </summary>
public class PropertyInfo
{
	internal TypeInfo CLASS = null;
	internal ArrayList ATTRS = new ArrayList();
	internal ArrayList CUSTATTR = new ArrayList();
	internal FieldInfo FIELD = null;
	internal String NAME = null;

	
	/**
	 * constructor
	 */
	public PropertyInfo(TypeInfo type, String name, FieldInfo field)
	{
		CLASS = type;
		NAME = name;
		FIELD = field;
	}

	/**
	 * method: getAttributes()
	 */
	public ArrayList GetAttributes()
	{
		return ATTRS;
	}

	/**
	 * method: getCustomAttributes()
	 */
	public ArrayList GetCustomAttributes()
	{
		return CUSTATTR;
	}

	/**
	 * method: getName()
	 */
	public String GetName()
	{
		return NAME;
	}

	/**
	 * method: getFieldInfo()
	 */
	public FieldInfo GetFieldInfo()
	{
		return FIELD;
	}

	/**
	 * method: getTypeInfo()
	 * Desc: returns the TypeInfo instance for the class containing this
	 * property.
	 */
	public TypeInfo GetTypeInfo()
	{
		return CLASS;
	}

	/**
	 * method: setAttributes(ArrayList attrs)
	 * Desc: sets an array list of AttributeInfo
	 */
	public void SetAttributes(ArrayList list)
	{
		ATTRS = list;
	}

	/**
	 * method: setCustomAttributes(ArrayList attrs)
	 * Desc: sets an array list of CustomAttributeInfo
	 */
	public void SetCustomAttributes(ArrayList list)
	{
		CUSTATTR = list;
	}

	/**
	 * method: setName(String name)
	 */
	public void SetName(String name)
	{
		NAME = name;
	}

	/**
	 * method: setFieldInfo(FieldInfo field)
	 */
	public void SetFieldInfo(FieldInfo field)
	{
		FIELD = field;
	}
	
	/**
	 * method: setTypeInfo(TypeInfo type)
	 */
	public void SetTypeInfo(TypeInfo type)
	{
		CLASS = type;
	}

	/**
	 * method: addAttribute(AttributeInfo attr)
	 * Desc: add an AttributInfo object to the attributes
	 */
	public void AddAttribute(AttributeInfo attr)
	{
		ATTRS.Add(attr);
	}

	/**
	 * method: addCustomAttribute(CustomAttributeInfo attr)
	 * Desc: add a CustomAttributInfo object to the attributes
	 */
	public void AddCustomAttribute(CustomAttributeInfo cusattr)
	{
		CUSTATTR.Add(cusattr);
	}

	/**
	 * method: createAttributeInfo(String name)
	 * Desc: creates and returns a new AttributeInfo
	 */
	public AttributeInfo CreateAttributeInfo(String name)
	{
		// The instance is added before its name is set. The list holds the same object, so the
		// name set afterwards is visible through it. It is returned so the caller can fill in
		// further details.
		AttributeInfo aa = new AttributeInfo(this);
		ATTRS.Add(aa);
		aa.SetAttribute(name);
		return aa;
	}
}
}
