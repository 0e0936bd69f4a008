/*
 * Loads eight localized text tables and the credit text from an asset bundle, then serves lookups
 * by table and key. Awake requests the "TextAssets" bundle. The callback parses each TextAsset
 * into its dictionary, copies the credit bytes, unloads the bundle and only then publishes the
 * component as Instance. GetTextsBySkillId rebuilds skill descriptions by swapping tag segments
 * for values from the skill data table, which getTextFromSkillTable can also scale by a small
 * multiply/subtract expression.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds localized text tables loaded from an asset bundle; Instance stays null until the load
/// succeeds, so callers must check it.
/// </summary>
public class PADataManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned only in the load callback after every table is parsed, and only while still null,
	/// so the first component to finish a successful load keeps the slot.
	/// </summary>
	private static PADataManager m_instance = null;
	public static PADataManager Instance
	{
		get { return m_instance; }
	}
	
	/// <summary>
	/// Null until a successful load; then a private copy of the credit asset's bytes.
	/// </summary>
	private byte[] m_aCreditTextBytes;
	public byte[] CreditTextBytes	{	get {	return m_aCreditTextBytes;	}	}


	public enum PADataType
	{
		CommonText = 0,
		SkillText,
		ItemText,
		NpcText,
		QuestText,
		TipText,
		LocalText,
		AchievementText,
	}
		
	/// <summary>
	/// These start empty so GetText works before loading, and readDic later swaps each one for the
	/// parsed dictionary.
	/// </summary>
	private Dictionary<string, string> CommonText	= new Dictionary<string, string>();
	private Dictionary<string, string> SkillText	= new Dictionary<string, string>();
	private Dictionary<string, string> ItemText		= new Dictionary<string, string>();
	private Dictionary<string, string> NpcText		= new Dictionary<string, string>();
	private Dictionary<string, string> QuestText	= new Dictionary<string, string>();
	private Dictionary<string, string> TipText		= new Dictionary<string, string>();
	private Dictionary<string, string> LocalText	= new Dictionary<string, string>();
	private Dictionary<string, string> AchievementText	= new Dictionary<string, string>();
	
	
	void Awake() 
	{
		initExternalTexts();
	}
	
	private void initExternalTexts()
	{
		// Results arrive through onLocalizationTextLoaded. Until it succeeds, the tables stay
		// empty and Instance stays null.
		LMHAssetBundleManager.Instance.RequestLoadAssetBundle("TextAssets", onLocalizationTextLoaded, 0);
	}
	
	private void onLocalizationTextLoaded(bool bSuccess, RALTENORAssetBundleData loadedAssetBundle, string strFileName, int nUserKey)
	{
		// On failure, or when the main asset has no LMHTextAssets, the method returns early and
		// Instance is never set.
		if(false == bSuccess)
		{
			return;
		}
		
		// The bundle's main asset must be a GameObject whose LMHTextAssets component holds one
		// TextAsset per table plus the credit asset.
		GameObject go = loadedAssetBundle.m_AssetBundle.mainAsset as GameObject;
		LMHTextAssets textAssets = go.GetComponent<LMHTextAssets>();				
		
		if(null != textAssets)
		{
			readDic(ref textAssets.CommonTextAsset, ref CommonText);
			readDic(ref textAssets.SkillTextAsset, ref SkillText);
			readDic(ref textAssets.ItemTextAsset, ref ItemText);
			readDic(ref textAssets.NpcTextAsset, ref NpcText);
			readDic(ref textAssets.QuestTextAsset, ref QuestText);
			readDic(ref textAssets.TipTextAsset, ref TipText);
			readDic(ref textAssets.LocalTextAsset, ref LocalText);
			readDic(ref textAssets.AchievementTextAsset, ref AchievementText);
			
			
			// Copied so the bytes outlive the bundle unload below.
			byte[] temp = textAssets.CreditTextAsset.bytes;
			m_aCreditTextBytes = new byte[temp.Length];
			temp.CopyTo(m_aCreditTextBytes, 0);
		}
		else
		{
			return;
		}

		//文字をアンロードする
		loadedAssetBundle.Unload();
		
		if(null == m_instance)
		{
			m_instance = this;
		}
	}
	
	private void readDic(ref TextAsset txtAsset, ref Dictionary<string, string> dic)
	{
		ByteReader reader = new ByteReader(txtAsset);
		// Replaces the whole dictionary, which is why it is passed by ref.
		dic = reader.ReadDictionary();
		reader = null;
	}
	
	private void readDic(byte[] textBytes, ref Dictionary<string, string> dic)
	{
		ByteReader reader = new ByteReader(textBytes);
		dic = reader.ReadDictionary();
		reader = null;
	}
	
	public string GetText(PADataManager.PADataType dType, string strKey)
	{
		string strValue = string.Empty;
		// An unknown dType falls to default and returns the initial empty string. A known type
		// whose dictionary is null also returns empty.
		switch(dType)
		{
		case PADataType.CommonText:			
			if(null == CommonText)
			{
				return string.Empty;
			}

			CommonText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.SkillText:
			if(null == SkillText)
			{
				return string.Empty;
			}

			SkillText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.ItemText:
			if(null == ItemText)
			{
				return string.Empty;
			}

			ItemText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.NpcText:
			if(null == NpcText)
			{
				return string.Empty;
			}
			
			NpcText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.QuestText:
			if(null == QuestText)
			{
				return string.Empty;
			}
			
			QuestText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.TipText:
			if(null == TipText)
			{
				return string.Empty;
			}
			
			TipText.TryGetValue(strKey, out strValue);
			break;
			
		case PADataType.LocalText:
			if(null == LocalText)
			{
				return string.Empty;
			}
			
			LocalText.TryGetValue(strKey, out strValue);
			break;
		case PADataType.AchievementText:
			if(null == AchievementText)
			{
				return string.Empty;
			}
			
			AchievementText.TryGetValue(strKey, out strValue);
			break;
		default:
			break;

		}
		// Missing keys return null from TryGetValue, not an empty string.
		return strValue;
	}
	
	
	/// <summary>
	/// Replaces &lt;TAG&gt; placeholders with skill values. Splitting on '&lt;' then '&gt;' drops
	/// the brackets, e.g. "Hits &lt;DAMAGE_MIN&gt;-&lt;DAMAGE_MAX&gt;" becomes "Hits 10-20".
	/// </summary>
	public string GetTextsBySkillId(uint skillId, string strOriginal)
	{
		if(null == strOriginal)
		{
			return string.Empty;
		}

		string strDescText = string.Empty;
		
		// For "Hits <DAMAGE_MIN>-<DAMAGE_MAX>" this gives "Hits ", "DAMAGE_MIN>-" and
		// "DAMAGE_MAX>". The inner split then yields "DAMAGE_MIN", "-", "DAMAGE_MAX" and "".
		string[] aText = strOriginal.Split(new char[] {'<'});
		
		for(int i = 0; i < aText.Length; i++)
		{
			string[] aSubText = aText[i].Split(new char[] {'>'});
			for(int j = 0; j < aSubText.Length; j++)
			{
				// The three exact names match case-insensitively through ToUpper. The StartsWith
				// branches are case-sensitive and pass the whole segment on as an expression, such
				// as "TIMER*1000-5". Every segment is tested, including text that was never inside
				// brackets.
				if(0 == string.Compare(aSubText[j].ToUpper(), "DAMAGE_MIN"))
				{
					aSubText[j] = getTextFromSkillTable(skillId, "DAMAGE_MIN");
				}
				else if(0 == string.Compare(aSubText[j].ToUpper(), "DAMAGE_MAX"))
				{
					aSubText[j] = getTextFromSkillTable(skillId, "DAMAGE_MAX");
				}
				else if(0 == string.Compare(aSubText[j].ToUpper(), "CONDITION_VALUE"))
				{
					aSubText[j] = getTextFromSkillTable(skillId, "CONDITION_VALUE");
				}
				else if(aSubText[j].StartsWith("CONDITION_VALUE"))
				{
					aSubText[j] = getTextFromSkillTable(skillId, aSubText[j]);
				}
				else if(aSubText[j].StartsWith("TIMER"))
				{
					aSubText[j] = getTextFromSkillTable(skillId, aSubText[j]);
				}
				
				// Segments are appended in their original order; unmatched ones come out unchanged
				// but without their brackets.
				strDescText = string.Format("{0}{1}", strDescText, aSubText[j]);
			}
		}
		
		return strDescText;
	}
	

	/// <summary>
	/// Returns the parameter unchanged when the skill is not found.
	/// </summary>
	private string getTextFromSkillTable(uint skillId, string strParam)
	{

				RALTENORDataTable_Skill.RALTENORSkillData skill = RALTENORDataTableManager.Instance.SkillTable.GetSkillData(skillId);
		// A missing skill leaves the tag text itself in the description.
		if(null == skill)
		{
			return strParam;	//something error...
		}
		
		if(0 == string.Compare(strParam, "DAMAGE_MIN"))
		{
			return skill.m_DAMAGE_MIN.ToString();
		}
		else if(0 == string.Compare(strParam, "DAMAGE_MAX"))
		{
			return skill.m_DAMAGE_MAX.ToString();
		}
		else if(0 == string.Compare(strParam, "CONDITION_VALUE"))
		{
			return skill.m_Condition.m_CONDITION_VALUE.ToString();
		}
		else if(0 == string.Compare(strParam, "TIMER"))
		{
			return skill.m_Condition.m_TIMER.ToString();
		}
		else
		{
			// The expression is split on '*'. A CONDITION_VALUE or TIMER part sets fResult, and a
			// numeric part multiplies it. Because fResult starts at 0, the expression has to begin
			// with one of those two names to produce a nonzero result.
			float fResult = 0.0f;
			string[] aSubParam = strParam.Split(new char[] {'*'});
			for(int i = 0; i < aSubParam.Length; i++)
			{
				string[] sub = aSubParam[i].Split(new char[] {'-'});
				if(sub.Length == 1)
				{
					if(0 == string.Compare(sub[0], "CONDITION_VALUE"))
					{
						fResult = skill.m_Condition.m_CONDITION_VALUE;
					}
					else if(0 == string.Compare(sub[0], "TIMER"))
					{
						fResult = skill.m_Condition.m_TIMER;
					}
					else
					{
						// float.Parse throws on non-numeric parts and uses the current culture.
						fResult *= float.Parse(sub[0]);
					}
				}
				else if(sub.Length == 2)
				{
					// An "a-b" part multiplies by a, subtracts b and returns at once as a
					// truncated int, so any later parts are ignored. Example: TIMER 3 with
					// "TIMER*1000-5" gives 3*1000-5 = "2995".
					fResult *= float.Parse(sub[0]);
					fResult -= float.Parse(sub[1]);
					return ((int)fResult).ToString();
				}
			}
			// Reached only when no part had a '-'. Example: CONDITION_VALUE 3 with
			// "CONDITION_VALUE*0.5" gives "1.5" in the current culture's format.
			return fResult.ToString();
		}
	}
		
}
