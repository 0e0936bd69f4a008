/*
 * Reads a comma-separated TextAsset into a subclass's table through four abstract hooks, called in
 * a fixed order. The first line gives the column and row counts, then OnParsed_ColumnRow runs. The
 * header line is checked against the column count and passed to OnParsed_HeaderColumns. Each data
 * line goes to OnParsed_Data with its zero-based index, and OnParsed_End runs last. A false from
 * any hook or a failed count check stops the load with false. The protected getters parse single
 * cells, treat "none" as a default and add failures to a shared error string instead of stopping.
 */
using UnityEngine;
using System;

public abstract class RALTENORDataTable_CSV : RALTENORDataTable_Base
{
	/// <summary>
	/// Set from the asset name before parsing so every LoadError message names the table.
	/// </summary>
	protected string			m_strTableName;
	protected int				m_nColumn;
	protected int				m_nRow;
	
	protected abstract bool OnParsed_ColumnRow();
	protected abstract bool OnParsed_HeaderColumns( string[] strHeaderColumns );
	protected abstract bool OnParsed_Data( int nRow, string[] strDataColumns );
	protected abstract bool OnParsed_End();

	protected void LoadError(string strError)
	{
		Debug.LogError(m_strTableName + " parsing error : " + strError );
	}
	
	public override bool LoadDataTable(TextAsset ta)
	{
		// This is a plain split with no quote handling, so no cell may contain a comma.
		char[] delimiter = {','};
		
		m_strTableName = ta.name;
		ByteReader reader = new ByteReader(ta);

		// The first line needs at least two cells, both positive integers; for example "7,120"
		// gives 7 columns and 120 rows.
		string strLine = reader.ReadLine();
		string[] strLineColumns = strLine.Split(delimiter);

		// Parse first line.
		if( int.TryParse(strLineColumns[0], out m_nColumn) == false
			|| m_nColumn <= 0 )
		{
			LoadError("Column Count parsing failed...");
			return false;
		}
		if( int.TryParse(strLineColumns[1], out m_nRow) == false
			|| m_nRow <= 0 )
		{
			LoadError("Row Count parsing failed...");
			return false;
		}

		if( OnParsed_ColumnRow() == false )
			return false;

		// Parse Second line. (Header Columns)
		strLine = reader.ReadLine();
		strLineColumns = strLine.Split(delimiter);
		// The header width must equal the declared column count exactly, and the same rule applies
		// to each data line below.
		if( strLineColumns.Length != m_nColumn)
		{
			LoadError("Header column count error..  strLineColumns.Length = " + strLineColumns.Length.ToString() + "   m_nColumn = " + m_nColumn.ToString());
			return false;
		}

		if( OnParsed_HeaderColumns(strLineColumns) == false )
			return false;

		// Parse data lines
		int nRow = 0;
		// The loop ends when ReadLine returns null. nRow counts only data lines, so the first data
		// line is row 0.
		strLine = reader.ReadLine();
		while( strLine != null )
		{
			strLineColumns = strLine.Split(delimiter);
			if( strLineColumns.Length != m_nColumn )
			{
				LoadError("Data column count error (row : " + nRow.ToString() + ")");
				return false;
			}

			if( OnParsed_Data( nRow, strLineColumns) == false )
				return false;

			strLine = reader.ReadLine();
			++nRow;
		}

		if( OnParsed_End() == false )
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Returns 0 both for "none" and for unparseable text, but only unparseable text adds a line to
	/// strError.
	/// </summary>
	protected int getIntValue(string strInt, ref string strError)
	{
		if( strInt == "none" )
			return 0;

		int n;
		if( int.TryParse(strInt, out n) == false )
		{
			strError += string.Format("getIntValue {0}\n", strInt);
			return 0;
		}
		return n;
	}

	/// <summary>
	/// Column-indexed form of the same rule; a bad cell "abc" in column 2 of data row 5 adds
	/// "getIntValue [2][5] abc".
	/// </summary>
	protected int getIntValue( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		if( strDataColumns[nColumn] == "none" )
			return 0;

		int n;
		if( int.TryParse(strDataColumns[nColumn], out n) == false )
		{
			strError += string.Format("getIntValue [{0}][{1}] {2}\n", nColumn, nRow, strDataColumns[nColumn]);
			return 0;
		}
		return n;
	}
	
	protected uint getUInt32Value(string strUInt32, ref string strError)
	{
		if( strUInt32 == "none" )
			return 0;

		uint u;
		if( uint.TryParse(strUInt32, out u) == false )
		{
			strError += string.Format("getUInt32Value {0}\n", strUInt32);
			return 0;
		}
		return u;
	}
	
	protected uint getUInt32Value( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		if( strDataColumns[nColumn] == "none" )
			return 0;

		uint u;
		if( uint.TryParse(strDataColumns[nColumn], out u) == false )
		{
			strError += string.Format("getUInt32Value [{0}][{1}] {2}\n", nColumn, nRow, strDataColumns[nColumn]);
			return 0;
		}
		return u;
	}
	
	protected float getFloatValue(string strFloat, ref string strError)
	{
		if( strFloat == "none" )
			return 0.0f;

		float f;
		if( float.TryParse(strFloat, out f) == false )
		{
			strError += string.Format("getFloatValue {0}\n", strFloat);
			return 0.0f;
		}
		return f;
	}

	protected float getFloatValue( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		if( strDataColumns[nColumn] == "none" )
			return 0.0f;

		float f;
		if( float.TryParse(strDataColumns[nColumn], out f) == false )
		{
			strError += string.Format("getFloatValue [{0}][{1}] {2}\n", nColumn, nRow, strDataColumns[nColumn]);
			return 0.0f;
		}
		return f;
	}
	
	/// <summary>
	/// Follows bool.TryParse, so only true or false in any letter case succeed; anything else gives
	/// false and an error line.
	/// </summary>
	protected bool getBoolValue( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		if( strDataColumns[nColumn] == "none" )
			return false;

		bool b;
		if( bool.TryParse(strDataColumns[nColumn], out b) == false )
		{
			strError += string.Format("getBoolValue [{0}][{1}] {2}\n", nColumn, nRow, strDataColumns[nColumn]);
			return false;
		}
		return b;
	}

	/// <summary>
	/// Returns the cell unchanged, including "none", and never touches strError.
	/// </summary>
	protected string getStrValue( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		return strDataColumns[nColumn];
	}

	/// <summary>
	/// Matches enum names ignoring case. On an ArgumentException it returns the enum value whose
	/// underlying number is 0 and records the text in strError.
	/// </summary>
	protected TEnum getEnumValue<TEnum>(string strEnum, ref string strError)
	{
		TEnum result;
		try
		{
			result = (TEnum)System.Enum.Parse(typeof(TEnum), strEnum, true);
		}
		catch( System.ArgumentException )
		{
			strError += string.Format("getEnumValue {0}\n", strEnum);
			result = (TEnum)System.Enum.ToObject( typeof(TEnum), 0 );
		}
		return result;
	}
	
	protected TEnum getEnumValue<TEnum>( string[] strDataColumns, int nColumn, int nRow, ref string strError )
	{
		TEnum result;
		try
		{
			result = (TEnum)System.Enum.Parse(typeof(TEnum), strDataColumns[nColumn], true);
		}
		catch( System.ArgumentException )
		{
			strError += string.Format("getEnumValue [{0}][{1}] {2}\n", nColumn, nRow, strDataColumns[nColumn]);
			result = (TEnum)System.Enum.ToObject( typeof(TEnum), 0 );
		}
		return result;
	}
	
	/// <summary>
	/// Splits a cell into sub-values on semicolons, so "a;b" gives two entries and "none" gives an
	/// empty array.
	/// </summary>
	protected string[] getArrayString(string strArg)
	{
		if( strArg == "none" )
			return new string[0];

		char[] delimiter = {';'};
		return strArg.Split(delimiter);
	}
}
