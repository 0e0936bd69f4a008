/*
 * Builds a lookup from character name to sprite layout, out of a CSV whose first two columns are
 * Name and SpriteName. The header pass records which columns hold bodyPos and headPos and maps
 * each other column to an animation value. Each data row then turns those columns into frame lists
 * keyed by animation, plus the two position integers. The column map lives only from the header
 * pass until OnParsed_End releases it.
 */
using UnityEngine;
using System.Collections.Generic; // For List

public class RALTENORDataTable_CharacterSprite : RALTENORDataTable_CSV
{
	public class RALTENORCharacterSpriteData
	{
		public string															m_strCharacterName;
		public string															m_strSpriteName;
		public Dictionary<LMHCharacterAnimation.eAnimation, int[]>				m_dictAnimationFrame;
		public int																m_nBodyPos;
		public int																m_nHeadPos;
	}
	
	private Dictionary<string, RALTENORCharacterSpriteData>	m_dictCharacterSpriteData;

	private LMHCharacterAnimation.eAnimation[]			m_aHeaderColumns;
	private int											m_nBodyPosColumn;
	private int											m_nHeadPosColumn;

	/// <summary>
	/// Indexes the dictionary directly, so an unknown name throws KeyNotFoundException instead of
	/// returning null.
	/// </summary>
	public RALTENORCharacterSpriteData GetCharacterSpriteData(string strCharacterName)
	{
		return m_dictCharacterSpriteData[strCharacterName];
	}

	protected override bool OnParsed_ColumnRow()
	{
		// The two name columns are needed, plus at least one more.
		if( m_nColumn < 3 )
		{
			LoadError("OnParsed_ColumnRow() -- Column < 3");
			return false;
		}
		if( m_nRow < 1 )
		{
			LoadError("OnParsed_ColumnRow() -- Row < 1");
			return false;
		}

		m_aHeaderColumns = new LMHCharacterAnimation.eAnimation[m_nColumn];
		m_aHeaderColumns[0] = LMHCharacterAnimation.eAnimation.none;
		m_aHeaderColumns[1] = LMHCharacterAnimation.eAnimation.none;

		// A new dictionary is made on each load, so reloading drops earlier entries.
		m_dictCharacterSpriteData = new Dictionary<string, RALTENORCharacterSpriteData>();

		return true;
	}

	protected override bool OnParsed_HeaderColumns( string[] strHeaderColumns )
	{
		if( strHeaderColumns[0] != "Name" )
		{
			LoadError("OnParsed_HeaderColumns() -- strHeaderColumns[0](" + strHeaderColumns[0] + ") != [Name]");
			return false;
		}
		if( strHeaderColumns[1] != "SpriteName" )
		{
			LoadError("OnParsed_HeaderColumns() -- strHeaderColumns[1](" + strHeaderColumns[1] + ") != [SpriteName]");
			return false;
		}

		// While a position column index is still 0 because no such header was seen, the data loop,
		// which starts at column 2, never matches it and that position stays 0.
		for( int i = 2; i < strHeaderColumns.Length; ++ i )
		{
			if( strHeaderColumns[i] == "bodyPos" )
			{
				m_nBodyPosColumn = i;
				continue;
			}
			else if( strHeaderColumns[i] == "headPos" )
			{
				m_nHeadPosColumn = i;
				continue;
			}

			try
			{
				m_aHeaderColumns[i] = (LMHCharacterAnimation.eAnimation)System.Enum.Parse(typeof(LMHCharacterAnimation.eAnimation), strHeaderColumns[i], true);
			}
			catch( System.ArgumentException )
			{
				// An unknown animation header is logged but does not stop the load. Its slot keeps
				// none, so its cells are skipped.
				LoadError("OnParsed_HeaderColumns() -- Enum Parsing error. strHeaderColumns[" + i.ToString() + "] = " + strHeaderColumns[i]);
			}
		}

		return true;
	}

	protected override bool OnParsed_Data( int nRow, string[] strDataColumns )
	{
		string strError = string.Empty;
		
		RALTENORCharacterSpriteData newSpriteData = new RALTENORCharacterSpriteData();
		newSpriteData.m_strCharacterName = strDataColumns[0];
		newSpriteData.m_strSpriteName = strDataColumns[1];
		newSpriteData.m_dictAnimationFrame = new Dictionary<LMHCharacterAnimation.eAnimation, int[]>();
		
		// Each column other than the two positions becomes a frame list. A cell of "-" yields null
		// and is skipped, as is any column whose header slot is none.
		for( int i = 2; i < strDataColumns.Length; ++ i )
		{
			if( i == m_nBodyPosColumn )
			{
				newSpriteData.m_nBodyPos = getIntValue( strDataColumns, i, nRow, ref strError );
				continue;
			}
			else if( i == m_nHeadPosColumn )
			{
				newSpriteData.m_nHeadPos = getIntValue( strDataColumns, i, nRow, ref strError );
				continue;
			}

			int[] aiAnimationFrame = getAnimationFramesArray(strDataColumns[i]);
			if( aiAnimationFrame != null && m_aHeaderColumns[i] != LMHCharacterAnimation.eAnimation.none )
				newSpriteData.m_dictAnimationFrame.Add( m_aHeaderColumns[i], aiAnimationFrame );
		}

		// Dictionary.Add throws on a duplicate key, so each Name must be unique in the table.
		m_dictCharacterSpriteData.Add (newSpriteData.m_strCharacterName, newSpriteData);

		// Cell errors are logged, but the row is still kept and loading goes on.
		if( strError.Length > 0 )
			LoadError( "OnParsed_Data()\n" + strError );
		
		return true;
	}

	/// <summary>
	/// Expands a frame cell by splitting it on ';', where each "a~b" part adds every frame from a
	/// to b inclusive. For example "0~3;7" gives 0,1,2,3,7. A number that fails to parse counts as
	/// 0, and a range whose end is below its start adds nothing.
	/// </summary>
	private int[] getAnimationFramesArray(string strFrames)
	{
		List<int>	list = new List<int>();

		char[]		delimiter1 = {';'}; 
		char[]		delimiter2 = {'~'};

		int			nStartFrame		= 0;
		int			nEndFrame		= 0;

		if( strFrames != "-" )
		{
				string[] aStrFrames = strFrames.Split(delimiter1);
				for( int i = 0; i < aStrFrames.Length; ++ i )
				{
					string[] aFrameRange = aStrFrames[i].Split(delimiter2);
					if( aFrameRange.Length == 2 )
					{
						int.TryParse(aFrameRange[0], out nStartFrame);
						int.TryParse(aFrameRange[1], out nEndFrame);
						for( int f = nStartFrame; f <= nEndFrame; ++ f )
						{
							list.Add(f);
						}
					}
					else
					{
						int.TryParse(aFrameRange[0], out nStartFrame);
						list.Add(nStartFrame);
					}
				}
		}
		else
			return null;

		return list.ToArray();
	}
	
	protected override bool OnParsed_End()
	{
		// Drops the column map once parsing ends; the lookup dictionary stays.
		m_aHeaderColumns = null;
	
		return true;
	}

}
