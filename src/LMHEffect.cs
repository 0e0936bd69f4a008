/*
 * Base for battle visual effects created from the effect table. CreateEffect looks up an effect's
 * data by id and asks LMHBattle for a concrete effect of that type. It then wires the effect to
 * its maker, data and target and runs the subclass setup. Effects that implement ILMHSpriteSort
 * are registered in the battle's sort list during setup and removed in DestroyEffect. Helper
 * methods gather sprites from the battle's effect dictionary or a UI atlas, and onFinishedEffect
 * reports completion back to the maker.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LMHEffect : MonoBehaviour 
{
	/// <summary>
	/// Implemented by whatever spawns an effect; it supplies the owner, condition data and skill
	/// data, and it receives completion calls.
	/// </summary>
	public interface ILMHEffectMaker
	{
		LMHCharacter				IEM_GetOwnerCharacter();

		NorvoNix.cConditionData IEM_GetConditionData();

		RALTENORDataTable_Skill.RALTENORSkillData		IEM_GetSkillData();

		void 						IEM_OnCompleteEffect( LMHEffect completedEffect );
		
		void 						IEM_OnCompleteEffect_customEffect_MakeOnlyBurst( LMHEffect completedEffect );
		
		void 						IEM_OnCompleteEffect_customEffect_Completed( LMHEffect completedEffect );
	}

	protected 	ILMHEffectMaker							m_parentEffectMaker;
	
	protected 	RALTENORDataTable_Effect.RALTENOREffectData		m_EffectData;
	
	protected 	LMHCharacter							m_TargetCharacter;


	abstract public Vector3 GetCollisionPosition();
	
	abstract protected void initializeEffect_Sub();
	
	/// <summary>
	/// Private, so setup only runs through the static factories; the fields are assigned before
	/// initializeEffect_Sub so that subclasses can read them.
	/// </summary>
	private void InitializeEffect( ILMHEffectMaker effectMaker, RALTENORDataTable_Effect.RALTENOREffectData effectData, LMHCharacter targetCharacter )
	{
		m_parentEffectMaker 	= effectMaker;

		m_EffectData 			= effectData;
		
		m_TargetCharacter		= targetCharacter;
		
		initializeEffect_Sub();
		
		if( this is ILMHSpriteSort )
		{
			LMHBattle.Instance.SpriteSortList.Add( this as ILMHSpriteSort );
		}
	}
	
	/// <summary>
	/// Does nothing unless a subclass overrides it.
	/// </summary>
	public virtual void ChangeDepth( int nDepth )
	{
		
	}
	
	/// <summary>
	/// Does nothing when no maker was given.
	/// </summary>
	protected void onFinishedEffect()
	{
		if( null != m_parentEffectMaker )
		{
			m_parentEffectMaker.IEM_OnCompleteEffect( this );
		}
	}
	
	public virtual void DestroyEffect()
	{
		if( this is ILMHSpriteSort )
		{
			LMHBattle.Instance.SpriteSortList.Remove( this as ILMHSpriteSort );
		}
		
		Destroy( this.gameObject );
	}
	
	/// <summary>
	/// Collects every effect sprite whose key starts with the prefix and sorts them by sprite name,
	/// so frame order follows string order: fx_10 sorts before fx_2 unless the numbers are
	/// zero-padded.
	/// </summary>
	protected List<Sprite> makeSpriteList( string strPrefix )
	{
		Dictionary< string, Sprite > spriteDic = LMHBattle.Instance.GetEffectSpriteDictionary();
		
		List<Sprite> listSprite = new List<Sprite>();
		foreach( KeyValuePair< string, Sprite > pair in spriteDic )
		{
			if( pair.Key.StartsWith( strPrefix ) )
			{
				listSprite.Add( pair.Value );
			}
		}
			
		listSprite.Sort(( Sprite x, Sprite y) => {  return x.name.CompareTo( y.name ); });
		
		return listSprite;
	}
	
	/// <summary>
	/// Linear scan for an exact key match; returns null when nothing matches.
	/// </summary>
	protected Sprite findSprite( string strName )
	{
		Dictionary< string, Sprite > spriteDic = LMHBattle.Instance.GetEffectSpriteDictionary();
		
		foreach( KeyValuePair< string, Sprite > pair in spriteDic )
		{
			if( pair.Key == strName )
				return pair.Value;
		}
		
		return null;
	}
	
	/// <summary>
	/// Appends matching atlas sprite names to the caller's list and then sorts the whole list,
	/// including any entries already in it. A null or empty prefix takes every sprite, and a
	/// missing sprite or atlas leaves the list unchanged.
	/// </summary>
	protected	void makeSpriteNameList( UISprite targetSprite, List<string> listSpriteName, string strPrefix )
	{
		if( null != targetSprite && null != targetSprite.atlas )
		{
			List<UISpriteData> listStringSprite = targetSprite.atlas.spriteList;
			
			int count = listStringSprite.Count;
			for( int i = 0; i < count; i++ )
			{
				UISpriteData eachSpriteData = listStringSprite[i];

				if( string.IsNullOrEmpty(strPrefix) || eachSpriteData.name.StartsWith( strPrefix ))
				{
					listSpriteName.Add( eachSpriteData.name );	
				}
			}
			
			listSpriteName.Sort();
		}
	}
	
	/// <summary>
	/// Converts the skill's radius to pixels; for example, radius 3 with m_OneMeter 100 gives 300.
	/// Needs a maker that provides skill data.
	/// </summary>
	protected float getSkillRadiusPixel()
	{
		return (float)( m_parentEffectMaker.IEM_GetSkillData().m_RADIUS ) * LMHBattle.m_OneMeter;
	}
	
	/// <summary>
	/// Returns null and logs an error when the id has no data or its type has no case here.
	/// </summary>
	public static LMHEffect	CreateEffect( ILMHEffectMaker effectMaker, uint uiEffectID, LMHCharacter targetCharacter )
	{
		RALTENORDataTable_Effect.RALTENOREffectData 	effectData = RALTENORDataTableManager.Instance.EffectTable.GetEffectData( uiEffectID );
		LMHEffect 							newEffect = null;

		if (effectData != null)
		{
			switch( effectData.m_TYPE )
			{
			case NorvoNix.eEffectType.missile	:

				newEffect = LMHBattle.Instance.CreateEffect_Missile();

				break;

			case NorvoNix.eEffectType.burst	:
				
				newEffect = LMHBattle.Instance.CreateEffect_Burst();
				
				break;
				
			case NorvoNix.eEffectType.buff		:
			case NorvoNix.eEffectType.buff_loop4:
			case NorvoNix.eEffectType.buff_text:
				
				newEffect = LMHBattle.Instance.CreateEffect_Buff();

				break;

			case NorvoNix.eEffectType.custom_blizzard:
				
				newEffect = LMHBattle.Instance.CreateEffect_Blizzard();
				
				break;
				
			case NorvoNix.eEffectType.custom_earthquake:
				
				newEffect = LMHBattle.Instance.CreateEffect_Earthquake();
				
				break;
				
			case NorvoNix.eEffectType.custom_thunderstorm:
				
				newEffect = LMHBattle.Instance.CreateEffect_ThunderStorm();
				
				break;
				
			case NorvoNix.eEffectType.custom_vampirictouch:
				
				newEffect = LMHBattle.Instance.CreateEffect_VampiricTouch();
				
				break;
				
			case NorvoNix.eEffectType.custom_hellfire:
				
				newEffect = LMHBattle.Instance.CreateEffect_Hellfire();
				
				break;
			}
		}
		
		if( newEffect != null )
		{
			newEffect.InitializeEffect( effectMaker , effectData, targetCharacter );
		}
		else
		{
			Debug.LogError( "CreateEffect  nEffectID = " + uiEffectID.ToString() + "   newEffect = null" );
		}

		return newEffect;
	}
	
	/// <summary>
	/// Always creates a buff effect, whatever type the table gives for the id.
	/// </summary>
	public static LMHEffect	CreateEffectBuff( ILMHEffectMaker effectMaker, uint uiEffectID, LMHCharacter targetCharacter )
	{
		RALTENORDataTable_Effect.RALTENOREffectData 	effectData = RALTENORDataTableManager.Instance.EffectTable.GetEffectData( uiEffectID );

		LMHEffect 							newEffect = null;
		
		newEffect = LMHBattle.Instance.CreateEffect_Buff();
		
		if( newEffect != null )
		{
			newEffect.InitializeEffect( effectMaker , effectData, targetCharacter );
		}
		else
		{
			Debug.LogError( "CreateEffectBuff  nEffectID = " + uiEffectID.ToString() + "   newEffect = null" );
		}
		
		return newEffect;
	}
}
