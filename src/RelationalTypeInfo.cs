/*
 * Holds a table description: a name, the TypeInfo it is based on and an ordered list of columns.
 * createColumn builds, fills and appends a ColumnInfo in one call.
 */
using System;
using System.Collections;
using beldato.dingo.reflection;
using beldato.dingo.generator;

namespace beldato.dingo.types
{
	public class RelationalTypeInfo
	{
		internal String NAME = null;
		internal TypeInfo BASETYPE = null;
		internal ArrayList COLUMNS = new ArrayList();
	
		/**
		 * constructor
		 */
		public RelationalTypeInfo(TypeInfo type, String name)
		{
			BASETYPE = type;
			NAME = name;
		}

		#region Add methods


		public void addColumn(ColumnInfo col)
		{
			COLUMNS.Add(col);
		}
		#endregion

		#region Getter methods

		public ArrayList getColumns()
		{
			return COLUMNS;
		}

		public String getName()
		{
			return NAME;
		}

		public TypeInfo getBaseType()
		{
			return BASETYPE;
		}
		#endregion

		#region Setter Methods

		public void setName(String val)
		{
			NAME = val;
		}

		public void setBaseType(TypeInfo type)
		{
			BASETYPE = type;
		}

		#endregion

		/// <summary>
		/// Returns the added column so callers can keep setting it; names are not checked, so a
		/// duplicate column name is simply added again.
		/// </summary>
		public ColumnInfo createColumn(String colName, String sqlType, bool notNull,
			bool isPrimaryKey, bool isForiegnKey, String defaultVal)
		{
			ColumnInfo info = new ColumnInfo();
			info.setName(colName);
			info.setSqlType(sqlType);
			info.setNotNull(notNull);
			info.setIsPrimaryKey(isPrimaryKey);
			info.setIsForiegnKey(isForiegnKey);
			info.setDefaultValue(defaultVal);
			COLUMNS.Add(info);
			return info;
		}
	
	}
}
