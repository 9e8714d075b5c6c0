/*
 * Holds the name, SQL type, null and key flags and default value of one column, through plain
 * getters and setters with no checks. A new column has null text and every flag false.
 */
using System;

namespace beldato.dingo.types
{
	//<summary>ColumnInfo contains meta info about a column of a RelationalTypeInfo.</summary>
	public class ColumnInfo
	{
		internal String NAME = null;
		internal String SQLTYPE = null;
		internal bool NOTNULL = false;
		internal bool PRIMARYKEY = false;
		internal bool FOREIGNKEY = false;
		/// <summary>
		/// Kept as text, exactly as set; null means none.
		/// </summary>
		internal String DEFAULTVALUE = null;

		public String getName()
		{
			return NAME;
		}

		public String getSqlType()
		{
			return SQLTYPE;
		}

		public bool getNotNull()
		{
			return NOTNULL;
		}

		public bool getIsPrimaryKey()
		{
			return PRIMARYKEY;
		}

		public bool getIsForiegnKey()
		{
			return FOREIGNKEY;
		}

		public String getDefaultValue()
		{
			return DEFAULTVALUE;
		}

		public void setName(String val)
		{
			NAME = val;
		}

		public void setSqlType(String val)
		{
			SQLTYPE = val;
		}

		public void setNotNull(bool val)
		{
			NOTNULL = val;
		}

		public void setIsPrimaryKey(bool val)
		{
			PRIMARYKEY = val;
		}

		public void setIsForiegnKey(bool val)
		{
			FOREIGNKEY = val;
		}

		public void setDefaultValue(String val)
		{
			DEFAULTVALUE = val;
		}
	}//end column info
}
