/*
 * Describes one accessor method to be generated: its owning type, name, modifier, backing field,
 * getter and setter flags, and lists of attributes, custom attributes and parameter strings.
 * JavaBuilder reads the getter flag to choose the getter or setter form. It takes the return or
 * parameter type and the assigned name from the backing field.
 */
using System;
using System.Collections;
using beldato.dingo.reflection;
using beldato.dingo.generator;

namespace beldato.dingo.types
{
	public class MethodInfo
	{
		internal TypeInfo CLASS = null;
		internal ArrayList ATTRS = new ArrayList();
		internal ArrayList CUSTATTR = new ArrayList();
		internal FieldInfo FIELD = null;
		internal String NAME = null;
		/// <summary>
		/// Stays "public" when the constructor receives a null modifier.
		/// </summary>
		internal String MODIFIER = "public";
		internal bool IsGet = false;
		internal bool IsSet = false;
		internal ArrayList METHOD_PARAMS = new ArrayList();

	
		/**
		 * constructor
		 */
		public MethodInfo(TypeInfo type, String name, FieldInfo field, String modifier, bool isGet, bool isSet)
		{
			CLASS = type;
			NAME = name;
			FIELD = field;
			if(modifier != null)
			{
				MODIFIER = modifier;
			}
			IsGet = isGet;
			IsSet = isSet;
		}
		
	    
		#region Getter methods
		public ArrayList GetAttributes()
		{
			return ATTRS;
		}

		public ArrayList GetCustomAttributes()
		{
			return CUSTATTR;
		}

		public bool GetIsGet()
		{
			return IsGet;
		}

		public bool GetIsSet()
		{
			return IsSet;
		}

		public FieldInfo GetFieldInfo()
		{
			return FIELD;
		}

		public ArrayList GetMethodParameters()
		{
			return METHOD_PARAMS;
		}

		public String GetModifier()
		{
			return MODIFIER;
		}

		public String GetName()
		{
			return NAME;
		}

		public TypeInfo GetTypeInfo()
		{
			return CLASS;
		}

		#endregion

		#region Setter methods

		/// <summary>
		/// Stores the given list object rather than a copy, so later changes to that list show here
		/// and additions go into it.
		/// </summary>
		public void SetAttributes(ArrayList list)
		{
			ATTRS = list;
		}

		public void SetCustomAttributes(ArrayList list)
		{
			CUSTATTR = list;
		}

		public void SetIsGet(bool isGet)
		{
			IsGet = isGet;
		}

		public void SetIsSet(bool isSet)
		{
			IsSet = isSet;
		}

		public void SetFieldInfo(FieldInfo field)
		{
			FIELD = field;
		}

		public void SetModifier(String modify)
		{
			MODIFIER = modify;
		}

		public void SetName(String name)
		{
			NAME = name;
		}

		#endregion

		#region Add Methods
		/// <summary>
		/// Parameters are kept as plain strings in insertion order.
		/// </summary>
		public void AddMethodParameter(String param)
		{
			METHOD_PARAMS.Add(param);
		}

		public void AddAttribute(AttributeInfo attr)
		{
			ATTRS.Add(attr);
		}

		public void AddCustomAttribute(CustomAttributeInfo cusattr)
		{
			CUSTATTR.Add(cusattr);
		}
		#endregion

	}
}
