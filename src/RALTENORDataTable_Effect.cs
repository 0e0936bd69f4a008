/*
 * Loads effect definitions into a list searched by ID, from a CSV whose first seven columns are
 * expected to be ID, NAME, TYPE, TARGET, PART, SpriteName and SpriteColor. Each data row becomes
 * one RALTENOREffectData, with enum columns matched by name and the colour read as six hex digits.
 */
using UnityEngine;
using System.Collections.Generic; // For List

public class RALTENORDataTable_Effect : RALTENORDataTable_CSV
{
	public class RALTENOREffectData
	{
		public uint								m_ID;						// EffectID
		public string							m_NAME;						// 이름
		public NorvoNix.eEffectType		m_TYPE;						// 타입
		public NorvoNix.eEffectTarget		m_TARGET;					// 효과대상
		public NorvoNix.eEffectPart		m_PART;						// Effect 파트
		public string							m_SpriteName;				// 스프라이트 이름
		public Color							m_SpriteColor;				// 스프라이트 컬러
	}
	
	private List<RALTENOREffectData>					m_listEffectData;

	private string[] m_aHeaderColumns_Need = {"ID", "NAME", "TYPE", "TARGET", "PART", "SpriteName", "SpriteColor"};

	/// <summary>
	/// Linear search that returns the first entry with the ID, or null when none matches.
	/// </summary>
	public RALTENOREffectData GetEffectData(uint uiID)
	{
        for (int i = 0; i < m_listEffectData.Count; ++i)
        {
			if( uiID == m_listEffectData[i].m_ID )
				return m_listEffectData[i];
		}
		return null;
	}

	protected override bool OnParsed_ColumnRow()
	{
		// Columns past the seven required ones are allowed and ignored.
		if( m_nColumn < m_aHeaderColumns_Need.Length )
		{
			LoadError("OnParsed_ColumnRow() -- Column < " + m_aHeaderColumns_Need.Length.ToString() );
			return false;
		}
		if( m_nRow < 1 )
		{
			LoadError("OnParsed_ColumnRow() -- Row < 1");
			return false;
		}

		m_listEffectData		= new List<RALTENOREffectData>();

		return true;
	}

	protected override bool OnParsed_HeaderColumns( string[] strHeaderColumns )
	{
		for( int i = 0; i < m_aHeaderColumns_Need.Length; ++ i )
		{
			// A header mismatch is only logged, and the load still goes on.
			if( m_aHeaderColumns_Need[i] != strHeaderColumns[i] )
			{
				LoadError("OnParsed_HeaderColumns() -- strHeaderColumns[" + i.ToString() + "](" + strHeaderColumns[i] + ") != [" + m_aHeaderColumns_Need[i] + "]");
			}
		}

		return true;
	}

	protected override bool OnParsed_Data( int nRow, string[] strDataColumns )
	{
		RALTENOREffectData			newData = new RALTENOREffectData();
		string					strError = string.Empty;
		
		newData.m_ID					= getUInt32Value(strDataColumns,  0, nRow, ref strError );
		newData.m_NAME					= getStrValue(strDataColumns,  1, nRow, ref strError );
		newData.m_TYPE					= getEnumValue<NorvoNix.eEffectType> ( strDataColumns,  2, nRow, ref strError );
		newData.m_TARGET				= getEnumValue<NorvoNix.eEffectTarget>( strDataColumns,  3, nRow, ref strError );
		newData.m_PART					= getEnumValue<NorvoNix.eEffectPart> ( strDataColumns,  4, nRow, ref strError );
		newData.m_SpriteName			= getStrValue(strDataColumns,  5, nRow, ref strError );
		string strSpriteColor			= getStrValue(strDataColumns,  6, nRow, ref strError );
		// "none" or any length other than 6 gives white. Otherwise each pair of hex digits is
		// divided by 255 and alpha is 1, so "FF8000" gives r 1, g 128/255 (about 0.50) and b 0.
		// Non-hex text of length 6 makes int.Parse throw.
		if( strSpriteColor == "none" || (strSpriteColor.Length != 6) )
		{
			newData.m_SpriteColor		= Color.white;
		}
		else
		{
			newData.m_SpriteColor.a		= 1f;
			newData.m_SpriteColor.r		= (int.Parse(strSpriteColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
			newData.m_SpriteColor.g		= (int.Parse(strSpriteColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
			newData.m_SpriteColor.b		= (int.Parse(strSpriteColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
		}


		// Errors are logged, but the row is still added.
		if( strError.Length > 0 )
			LoadError( "OnParsed_Data()\n" + strError );
		m_listEffectData.Add(newData);

		return true;
	}

	protected override bool OnParsed_End()
	{
		return true;
	}
}
