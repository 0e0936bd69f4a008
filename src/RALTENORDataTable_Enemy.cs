/*
 * Loads enemy definitions from a 25-column CSV into a list and answers lookups by ID or by name
 * prefix. Each row fills identity fields, a RALTENORCharacterBaseData stat block, several enum
 * fields, and two paired lists. One list holds skill names with percentages, resolved to IDs
 * through the skill table, and the other holds AI kinds with values. Once both lists are read, any
 * FinalSpell AI whose value is not already a listed skill is appended as a skill with probability
 * 0. The nested data type also finds AI entries, checks skills and picks a skill at random.
 */
using UnityEngine;
using System.Collections.Generic; // For List

public class RALTENORDataTable_Enemy : RALTENORDataTable_CSV
{
	public class RALTENOREnemySkill
	{
		public uint																m_SkillID;					// 스킬ID
		/// <summary>
		/// A percentage weight out of 100, used by ChoiceRandomSkilll; appended FinalSpell entries
		/// carry 0.
		/// </summary>
		public int																m_Prob;						// 확률
	}
	
	public class RALTENOREnemyAI
	{
		public NorvoNix.eAI												m_AI;						// AI
		/// <summary>
		/// The meaning depends on m_AI. For FinalSpell it is a skill ID, and it is 0 when a single
		/// AI has no value list.
		/// </summary>
		public uint																m_Value;					// 값
	}

	public class RALTENOREnemyData
	{
		public	uint															m_uiID;						// 에네미ID
		public	string															m_NAME;						// 이름
		public  int                                                             m_NAMEID;                   // 스트트파일 이름ID
		public	string															m_ICONNAME;					// 아이콘 이미지 이름
		public  string                                                          m_PREFNAME;                 // 스프라이트 이름
		public	NorvoNix.eElemental										m_COLORTYPE;				// 이미지 색
		public	float															m_fScale;					// 사이즈
		public	NorvoNix.eRace												m_RACE;						// 종족
		public	int																m_CHAOTIC;					// 혼돈도

		public	RALTENORCharacterBaseData											m_BaseData;					// 유닛의 기본 능력치

		public	NorvoNix.eElemental										m_WEAK;						// 약점 속성
		public	RALTENOREnemySkill[]													m_SKILL;					// 스킬

		public	RALTENOREnemyAI[]													m_AI;						// AI

		public NorvoNix.eAttribute                                      m_ATTRIBUTE;                // 에너미 속성

		/// <summary>
		/// Returns the first entry of that kind, or null.
		/// </summary>
		public RALTENOREnemyAI FindAI(NorvoNix.eAI findAI)
		{
			foreach( RALTENOREnemyAI ai in m_AI )
			{
				if( ai.m_AI == findAI )
					return ai;
			}
			return null;
		}

			
		public bool HaveSkill(uint uiSkillID)
		{
			for( int i = 0; i < m_SKILL.Length; ++ i )
			{
				if( m_SKILL[i].m_SkillID == uiSkillID )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Picks an index by cumulative percentage from r in 0 to 99. With probabilities 30 and 50,
		/// r below 30 picks 0 and 30 to 79 picks 1, while 80 to 99 falls through to -1. An entry
		/// with probability 0 is never picked.
		/// </summary>
		public int ChoiceRandomSkilll()
		{
			int r = Random.Range(0, 100);
			int start = 0;
			for( int i = 0; i < m_SKILL.Length; ++ i )
			{
				start += m_SKILL[i].m_Prob;
				if( r < start )
					return i;
			}
			return -1;
		}

		public string GetNameText()
		{
			// NAMEID is padded to four digits, so 12 looks up "Monster_0012" in the NPC text
			// table.
			return PADataManager.Instance.GetText(PADataManager.PADataType.NpcText, string.Format( "Monster_{0:0000}", m_NAMEID ) );
		}
	}
	
	private List<RALTENOREnemyData>					m_listEnemyData;

	private string[] m_aHeaderColumns_Need = {	"ID"
												, "NAME"
												, "NAMEID"
												, "ICONNAME"
                                                , "PREFNAME"
												, "COLORTYPE"
												, "SCALE"
												, "RACE"
												, "CHAOTIC"
												, "HP"
												, "ATK_MIN"
												, "ATK_MAX"
												, "CRITICAL"
												, "DEF"
												, "MDEF"
												, "ATK_SPD"
												, "MOV_SPD"
												, "RANGE"
												, "SIGHT"
												, "WEAK"
												, "SKL_NAME_LIST"			// 테이블 컬럼이 헷갈려 추가 (복수)
												, "SKL_PROB_LIST"			// 테이블 컬럼이 헷갈려 추가 (복수)
												, "AI_LIST"					// 테이블 컬럼이 헷갈려 추가
												, "AI_VALUE_LIST"			// 테이블 컬럼이 헷갈려 추가
												, "ATTRIBUTE"               // 에너미의 속성
												};

	/// <summary>
	/// Returns null when no enemy has the ID, and the getters below turn that into an empty string
	/// or none.
	/// </summary>
	public RALTENOREnemyData GetEnemyData(uint uiID)
	{
		return m_listEnemyData.Find( delegate( RALTENOREnemyData obj ) {
					return obj.m_uiID == uiID;
				});
	}
	
	/// <summary>
	/// Returns the ID of the first enemy, in table order, whose NAME starts with the prefix; on no
	/// match it logs and returns 1.
	/// </summary>
	public uint GetEnemyID(string strEnemyNameStartsWith)
	{
		foreach (RALTENOREnemyData data in m_listEnemyData)
		{
			if( data.m_NAME.StartsWith(strEnemyNameStartsWith) )
				return data.m_uiID;
        }

		Debug.LogError("GetEnemyID error.. could not find " + strEnemyNameStartsWith );
		return 1;
	}

	public string GetEnemyNameText(uint uiID)
	{
		RALTENOREnemyData data = GetEnemyData(uiID);
		if( data == null )
			return string.Empty;

		return data.GetNameText();
	}

	public NorvoNix.eElemental GetEnemyProperty(uint uiID)
	{
		RALTENOREnemyData data = GetEnemyData(uiID); 
		if( data != null )
			return data.m_COLORTYPE;
		
		return NorvoNix.eElemental.none;
	}

	public NorvoNix.eAttribute GetEnemyAttribute(uint uiID)
	{
        RALTENOREnemyData data = GetEnemyData(uiID);
        if (data != null)
            return data.m_ATTRIBUTE;

        return NorvoNix.eAttribute.none;
    }

	protected override bool OnParsed_ColumnRow()
	{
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

		m_listEnemyData		= new List<RALTENOREnemyData>();

		return true;
	}

	protected override bool OnParsed_HeaderColumns( string[] strHeaderColumns )
	{
		for( int i = 0; i < m_aHeaderColumns_Need.Length; ++ i )
		{
			if( m_aHeaderColumns_Need[i] != strHeaderColumns[i] )
			{
				LoadError("OnParsed_HeaderColumns() -- strHeaderColumns[" + i.ToString() + "](" + strHeaderColumns[i] + ") != [" + m_aHeaderColumns_Need[i] + "]");
			}
		}

		return true;
	}

	protected override bool OnParsed_Data( int nRow, string[] strDataColumns )
	{
		RALTENOREnemyData		newData = new RALTENOREnemyData();
		string				strError = string.Empty;
		
		// Columns 0 to 19 and 24 are read at fixed positions that follow m_aHeaderColumns_Need,
		// and columns 20 to 23 are the paired lists handled below.
		newData.m_uiID					= getUInt32Value( 	strDataColumns,  0, nRow, ref strError );
		newData.m_NAME					= getStrValue( 		strDataColumns,  1, nRow, ref strError );
		newData.m_NAMEID				= getIntValue(		strDataColumns,  2, nRow, ref strError );
		newData.m_ICONNAME				= getStrValue( 		strDataColumns,  3, nRow, ref strError );
        newData.m_PREFNAME              = getStrValue(      strDataColumns,  4, nRow, ref strError);
		newData.m_COLORTYPE				= getEnumValue<NorvoNix.eElemental> (	strDataColumns,  5, nRow, ref strError);
		newData.m_fScale				= 					getFloatValue( strDataColumns,  6, nRow, ref strError );
		newData.m_RACE					= getEnumValue<NorvoNix.eRace> (		strDataColumns,  7, nRow, ref strError );
		newData.m_CHAOTIC				= 					getIntValue( strDataColumns,  8, nRow, ref strError );

		newData.m_BaseData				= new RALTENORCharacterBaseData();
		newData.m_BaseData.m_HP			= 					getIntValue( strDataColumns,   9, nRow, ref strError );
		newData.m_BaseData.m_ATK_MIN	= 					getIntValue( strDataColumns,  10, nRow, ref strError );
		newData.m_BaseData.m_ATK_MAX	= 					getIntValue( strDataColumns,  11, nRow, ref strError );
		newData.m_BaseData.m_CRITICAL	= 					getFloatValue( strDataColumns,  12, nRow, ref strError );
		newData.m_BaseData.m_DEF		= 					getIntValue( strDataColumns,  13, nRow, ref strError );
		newData.m_BaseData.m_MDEF		= 					getIntValue( strDataColumns,  14, nRow, ref strError );
		newData.m_BaseData.m_ATK_SPD	= 					getFloatValue( strDataColumns,  15, nRow, ref strError );
		newData.m_BaseData.m_MOV_SPD	= 					getFloatValue( strDataColumns,  16, nRow, ref strError );
		newData.m_BaseData.m_RANGE		= 					getIntValue( strDataColumns,  17, nRow, ref strError );
		newData.m_BaseData.m_SIGHT		= 					getIntValue( strDataColumns,  18, nRow, ref strError ); 
		newData.m_WEAK					= getEnumValue<NorvoNix.eElemental>(	strDataColumns,  19, nRow, ref strError );

		newData.m_ATTRIBUTE             = getEnumValue<NorvoNix.eAttribute>(   strDataColumns,  24, nRow, ref strError);

		// A length mismatch in either list rejects the whole table, not just this row.
		if( ! parseDataSkillList(newData, strDataColumns[ 20 ], strDataColumns[ 21 ], nRow, ref strError ) )
			return false;

		if( !parseDataAIList(newData, strDataColumns[22], strDataColumns[23], nRow, ref strError ) )
			return false;

		// The FinalSpell value is treated as a skill ID. If that skill is not listed yet, the
		// array is copied one slot larger and the skill is appended with probability 0, so
		// HaveSkill finds it but ChoiceRandomSkilll never picks it. For example skills [A 60, B
		// 40] with FinalSpell C become [A 60, B 40, C 0].
		for( int i = 0; i < newData.m_AI.Length; ++ i )
		{
			if( newData.m_AI[i].m_AI == NorvoNix.eAI.FinalSpell		// 에너미로 죽으면 발동하는 스킬의 경우 어택스킬이 아니다.
			    && newData.HaveSkill(newData.m_AI[i].m_Value) == false )		// 누가 죽여도 아군 효과가 발동하지 때문에
			{
				int nOriginalLength = 0;
				if( newData.m_SKILL != null )
				{
					nOriginalLength = newData.m_SKILL.Length;
					RALTENOREnemySkill[] temp = newData.m_SKILL;
					newData.m_SKILL = new RALTENOREnemySkill[ nOriginalLength + 1 ];
					for( int j = 0; j < temp.Length; ++ j )
					{
						newData.m_SKILL[j]				= new RALTENOREnemySkill();
						newData.m_SKILL[j].m_SkillID	= temp[j].m_SkillID;
						newData.m_SKILL[j].m_Prob		= temp[j].m_Prob;
					}
				}
				else
				{
					newData.m_SKILL	= new RALTENOREnemySkill[ nOriginalLength + 1 ];
				}

				newData.m_SKILL[ nOriginalLength ]				= new RALTENOREnemySkill();
				newData.m_SKILL[ nOriginalLength ].m_SkillID	= newData.m_AI[i].m_Value;
				newData.m_SKILL[ nOriginalLength ].m_Prob		= 0;
			}
		}

		// Errors are logged, but the row is still added.
		if( strError.Length > 0 )
			LoadError( "OnParsed_Data()\n" + strError );
		m_listEnemyData.Add(newData);

		return true;
	}

	bool parseDataSkillList(RALTENOREnemyData newData, string strSkillNameList, string strSkillProbList, int nRow, ref string strError )
	{
		// The two semicolon lists pair by position, as names "A;B" with probabilities "60;40".
		// "none" in both gives an empty array rather than null.
		string []aSkillName				= getArrayString( strSkillNameList );
		string []aSkillProb				= getArrayString( strSkillProbList );
		if( aSkillName.Length > 0 && aSkillName.Length != aSkillProb.Length )
		{
			LoadError("OnParsed_Data() -- Row[" + nRow.ToString() + "] aSkillName.Length != aSkillProb.Length");
			return false;
		}
	
		newData.m_SKILL					= null;
		if( aSkillName.Length > 0 )
		{
			newData.m_SKILL				= new RALTENOREnemySkill[ aSkillName.Length ];
			for( int i = 0; i < newData.m_SKILL.Length; ++ i )
			{
				newData.m_SKILL[i]		= new RALTENOREnemySkill();
				// Names are resolved through the skill table during parsing, so that table must
				// already be loaded.
				newData.m_SKILL[i].m_SkillID= RALTENORDataTableManager.Instance.SkillTable.GetSkillIDBySkillName(	aSkillName[i] );
				newData.m_SKILL[i].m_Prob	= getIntValue( aSkillProb[i], ref strError );
			}
		}
		else
		{
			newData.m_SKILL	= new RALTENOREnemySkill[ aSkillName.Length ];
		}

		return true;
	}

	bool parseDataAIList(RALTENOREnemyData newData, string strAIList, string strAIValueList, int nRow, ref string strError )
	{
		
		string []aAI					= getArrayString(strAIList);
		string []aAI_Value				= getArrayString(strAIValueList);
		// A single AI kind with "none" as its value list gets value "0"; any other count mismatch
		// fails the load.
		if( aAI.Length > 0 && aAI.Length != aAI_Value.Length )
		{
			if( aAI.Length == 1 && aAI_Value.Length == 0 )
			{
				aAI_Value				= new string[1];
				aAI_Value[0]			= "0";
			}
			else
			{
				LoadError("OnParsed_Data() -- Row[" + nRow.ToString() + "] aAI.Length != aAI_Value.Length");
				return false;
			}
		}

		newData.m_AI = new RALTENOREnemyAI[ aAI.Length ];
		for( int i = 0; i < newData.m_AI.Length; ++ i )
		{
			newData.m_AI[i]			= new RALTENOREnemyAI();
			// An unknown AI name becomes the enum value 0 and is noted in strError.
			newData.m_AI[i].m_AI	= getEnumValue<NorvoNix.eAI>(	aAI[i], ref strError);
			newData.m_AI[i].m_Value = getUInt32Value( aAI_Value[i], ref strError );
		}

		return true;
	}

	protected override bool OnParsed_End()
	{
		return true;
	}
}
