/*
 * Makes a round background obstacle that does not move. Awake adds a circle collider, then divides
 * the object's y by the map aspect ratio while offsetting its sprite back. The ILMHSpriteSort
 * methods let it take part in y-based depth sorting and circle overlap tests.
 */
using UnityEngine;

// 움직이지 않는 FullCollider의 Object
public class LMHBgObject : MonoBehaviour, ILMHSpriteSort
{
	public float		m_MeterSize 		= 1.0f;			//미터단위의 Radius.
	
	private UISprite 		m_Sprite		= null;
	private SpriteRenderer 	m_SpriteRenderer= null;
	///////////////////////////////////////////////////////////////////////////////////////////////
	//	Init
	void Awake	()
	{
		CircleCollider2D circleCollider = gameObject.AddComponent<CircleCollider2D>();
		// The radius is half of m_MeterSize in m_OneMeter units: m_MeterSize 2 gives a radius of
		// one m_OneMeter.
		circleCollider.radius = m_MeterSize*LMHBattle.m_OneMeter*0.5f;
		circleCollider.sharedMaterial = LMHBattle.Instance.m_PhysicsMaterial2D;;
		
		m_Sprite = GetComponentInChildren<UISprite>();
		m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		
		
		Vector3 vecBgOriPos = transform.localPosition;
		float fBgOriPosZ = vecBgOriPos.y;
		vecBgOriPos.y /= LMHBattle.m_fMapAspectRatio;
		transform.localPosition = vecBgOriPos;
		
		Vector3 vecBodyPos = Vector3.zero;
		// The root moves to y divided by the aspect ratio, and the sprite child is offset by the
		// difference. For example, y 300 with ratio 1.5 puts the root at 200 and the sprite 100
		// above it, back at 300 at unit scale.
		vecBodyPos.y = -vecBgOriPos.y+fBgOriPosZ;
		if(m_Sprite!=null)			{	m_Sprite.transform.localPosition = vecBodyPos;			}
		if(m_SpriteRenderer!=null)	{	m_SpriteRenderer.transform.localPosition = vecBodyPos;	}
	}
	public float GetRadius	()
	{
		return m_MeterSize*LMHBattle.m_OneMeter*0.5f*transform.localScale.x;
	}
	//////////////////////////////////////////////////////////////////////////////////////////////
	//	Z-Sort 
	public void ISS_ChangeDepth(int nDepth)
	{
		if(m_Sprite!=null)			
		{	
			// Depth 3 gives 1030; steps of 10 leave nine free values between neighbours.
			m_Sprite.depth = (1000+(nDepth*10));
		}

		if(m_SpriteRenderer!=null)	
		{	
			m_SpriteRenderer.sortingOrder = (1000+(nDepth*10));
		}
	}
	
	public int ISS_CompareSortPositionTo(ILMHSpriteSort compareObj)
	{
		Vector3	vecThisPosition 	= transform.localPosition;
		// compareObj must be a MonoBehaviour; a lower y sorts first.
		return vecThisPosition.y.CompareTo((compareObj as MonoBehaviour).transform.localPosition.y);
	}
	
	public LMHBattle.eSpriteType ISS_GetSpriteType()
	{
		return LMHBattle.eSpriteType.BgObject;
	}
	
	public bool ISS_IsIn_Bottom(Vector3 vecPos, float fCheckRadius)
	{
		// Circles overlap when the distance between centres is at most the sum of the radii, so
		// touching counts as inside; the body check uses the same test.
		if((vecPos-transform.localPosition).magnitude > (GetRadius()+fCheckRadius))
		{
			return false;
		}
		return true;
	}
	
	public bool ISS_IsIn_Body(Vector3 vecPos, float fCheckRadius)
	{
		if((vecPos-transform.localPosition).magnitude > (GetRadius()+fCheckRadius))
		{
			return false;
		}
		return true;
	}
}
