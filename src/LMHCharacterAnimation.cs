/*
 * Plays frame-index sequences for a character's layered sprites. The frame lists, the sprite name
 * template and the body and head positions come from the character sprite table entry looked up by
 * the owner's character name. SetAnimation stores a sequence and sets the owner's tick rate. Each
 * tickAnimation call then advances one frame and rebuilds the sprite name for every layer renderer
 * the owner has, using the owner's current direction and horizontal flip.
 */
using UnityEngine;

public class LMHCharacterAnimation
{
	public enum eAnimation
	{
		none				= 0,
		walk				= 1,
		attack				= 2,
		attackEventFrame	= 3,
		damage				= 4,
		breath				= 5,
		death				= 6,
		spell1				= 7,
		spell1EventFrame	= 8,
		spell2				= 9,
		spell2EventFrame	= 10,
	};

	private LMHCharacter					m_Owner = null;

	private bool							m_bLoop = true;
	private int[]							m_nAnimationFrames = null;
	private int								m_nCurrentFrameCnt = 0;
	private bool							m_bFinished = false;

	private RALTENORDataTable_CharacterSprite.RALTENORCharacterSpriteData m_CharacterSpriteData = null;

	private Vector3							m_vecFlipScale = new Vector3( -1, 1, 1 );

	//==============================================================
	public LMHCharacterAnimation( LMHCharacter owner )
	{
		m_Owner = owner;
		// Looked up once, so every later query reads this entry and needs the owner's character
		// name to have one.
		m_CharacterSpriteData = RALTENORDataTableManager.Instance.CharacterSprite.GetCharacterSpriteData( m_Owner.m_CharacterName );
	}

	public bool AnimationFramesExist( LMHCharacterAnimation.eAnimation animation )
	{
		return m_CharacterSpriteData.m_dictAnimationFrame.ContainsKey( animation );
	}

	public int[] GetAnimationFrames( LMHCharacterAnimation.eAnimation animation )
	{
		// Indexes the dictionary directly, so a missing animation throws; AnimationFramesExist
		// lets callers check first.
		return m_CharacterSpriteData.m_dictAnimationFrame[ animation ];
	}

	public int GetBodyPos()
	{
		return m_CharacterSpriteData.m_nBodyPos;
	}

	public int GetHeadPos()
	{
		return m_CharacterSpriteData.m_nHeadPos;
	}

	private string getSpriteNameString()
	{
		return m_CharacterSpriteData.m_strSpriteName;
	}

	//==============================================================
	public void SetAnimation( bool bLoop, LMHCharacterAnimation.eAnimation animation )
	{
		// Plays at 12 frames per second unless a rate is given.
		SetAnimation( bLoop, animation, 12f );
	}

	public void SetAnimation( bool bLoop, LMHCharacterAnimation.eAnimation animation, float fFps )
	{
		SetAnimation( bLoop, GetAnimationFrames( animation ), fFps );
	}

	public void SetAnimation( bool bLoop, int[] animationFrames, float fFps )
	{
		m_Owner.TickManager.SetFPS( fFps );
		m_bLoop = bLoop;
		m_nAnimationFrames = animationFrames;
		// A value of -1 means nothing is shown yet: the next tickAnimation moves to index 0, and
		// until then GetCurrentFrame reports the first frame.
		m_nCurrentFrameCnt = -1;
		m_bFinished = false;
	}

	public bool IsFinished()
	{
		return m_bFinished;
	}

	public int GetCurrentFrame()
	{
		// Clamps the counter into the array, so it returns the first frame before the first tick
		// and the last frame after a one-shot ends. The array must be non-empty, since index 0 or
		// Length-1 is read.
		if( m_nCurrentFrameCnt < 0 )
		{
			return m_nAnimationFrames[ 0 ];
		}
		if( m_nCurrentFrameCnt >= m_nAnimationFrames.Length )
		{
			return m_nAnimationFrames[ m_nAnimationFrames.Length - 1 ];
		}
		return m_nAnimationFrames[ m_nCurrentFrameCnt ];
	}

	//==============================================================
	private void changeSprite( SpriteRenderer sr, string strSpriteName, bool bFlipX )
	{
		// A missing name is logged and the renderer's sprite is cleared rather than left on the
		// previous frame.
		if( m_Owner.CharAssetBundleData.m_dictSprites.ContainsKey( strSpriteName ) == true )
		{
			sr.sprite = m_Owner.CharAssetBundleData.m_dictSprites[ strSpriteName ];
		}
		else
		{
			Debug.Log( m_Owner.name + " sprite not found : " + strSpriteName );
			sr.sprite = null;
		}

		// The (-1,1,1) scale mirrors the sprite horizontally; both branches overwrite any other
		// local scale on that renderer.
		if( bFlipX == true )
		{
			sr.transform.localScale = m_vecFlipScale;
		}
		else
		{
			sr.transform.localScale = Vector3.one;
		}
	}

	public void tickAnimation()
	{
		if( m_bFinished == true )
		{
			return;
		}

		// 시작 프레임 인덱스가 -1일 때 그대로 출력
		m_nCurrentFrameCnt++;
		// With frames {3,4,5}, ticks show 3, 4 and 5. On a fourth tick a loop shows 3 again, while
		// a one-shot sets finished and redraws 5, after which every tick returns early.
		if( m_nCurrentFrameCnt >= m_nAnimationFrames.Length )
		{
			if( m_bLoop == true )
			{
				m_nCurrentFrameCnt = 0;
			}
			else
			{
				m_bFinished = true;
				m_nCurrentFrameCnt = m_nAnimationFrames.Length - 1;
			}
		}

		int nFrame = m_nAnimationFrames[ m_nCurrentFrameCnt ];

		string strDir;
		bool bFlipX;

		// Direction and flip are read on every tick, so a turn shows on the next frame.
		m_Owner.GetDirectionString( out strDir, out bFlipX );

		if( m_Owner.m_SpriteRenderer_Shadow != null )
		{
			// The template is formatted with the direction, a layer letter and the frame number as
			// arguments 0, 1 and 2. Each renderer has its own letter: a for shadow, n normal, c
			// the second normal layer, m multiply, s screen.
			changeSprite( m_Owner.m_SpriteRenderer_Shadow, string.Format( getSpriteNameString(), strDir, "a", nFrame ), bFlipX );
		}
		if( m_Owner.m_SpriteRenderer_Normal != null )
		{
			changeSprite( m_Owner.m_SpriteRenderer_Normal, string.Format( getSpriteNameString(), strDir, "n", nFrame ), bFlipX );
		}
		if( m_Owner.m_SpriteRenderer_Normal2 != null )
		{
			changeSprite( m_Owner.m_SpriteRenderer_Normal2, string.Format( getSpriteNameString(), strDir, "c", nFrame ), bFlipX );
		}
		if( m_Owner.m_SpriteRenderer_Multiply != null )
		{
			changeSprite( m_Owner.m_SpriteRenderer_Multiply, string.Format( getSpriteNameString(), strDir, "m", nFrame ), bFlipX );
		}
		if( m_Owner.m_SpriteRenderer_Screen != null )
		{
			changeSprite( m_Owner.m_SpriteRenderer_Screen, string.Format( getSpriteNameString(), strDir, "s", nFrame ), bFlipX );
		}
		// The outline copies the first layer present in the order n, s, m, and keeps its old
		// sprite when none of those renderers exist.
		if( m_Owner.m_SpriteRenderer_Outline != null )
		{
			if( m_Owner.m_SpriteRenderer_Normal != null )
			{
				changeSprite( m_Owner.m_SpriteRenderer_Outline, string.Format( getSpriteNameString(), strDir, "n", nFrame ), bFlipX );
			}
			else if( m_Owner.m_SpriteRenderer_Screen != null )
			{
				changeSprite( m_Owner.m_SpriteRenderer_Outline, string.Format( getSpriteNameString(), strDir, "s", nFrame ), bFlipX );
			}
			else if( m_Owner.m_SpriteRenderer_Multiply != null )
			{
				changeSprite( m_Owner.m_SpriteRenderer_Outline, string.Format( getSpriteNameString(), strDir, "m", nFrame ), bFlipX );
			}
		}
	}
}
