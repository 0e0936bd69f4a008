/*
 * Builds the battle map bounds and hands out randomly ordered placement zones. Awake surrounds the
 * map with four thick box colliders outside its edges, scaling y by the map aspect ratio, and
 * resets the material of every child sprite. ShuffleMapZone sets the grid and a random permutation
 * of zone numbers. It must run before GetZoneRect, which maps a requested zone through that
 * permutation to a rectangle inside 95% of the map.
 */
using UnityEngine;

public class LMHMap : MonoBehaviour
{
	public Vector2		m_MapSize;
	public PhysicsMaterial2D	m_Material;
	public Color		m_ColorSky;
	
	private int m_nDivideX;
	private int m_nDivideY;
	private int[] m_aZoneShuffle;
	
	private float 	m_ColliderSize	= 1000.0f;
	
	void Awake	()
	{
		//ux UI좌표 기준이기 때문에 Aspect Ratio로 y축 유닛을 보정해줘야 해상도가 다르더라도 같은 UI위치로 표시됨...
		float fMapX = m_MapSize.x;
		float fMapY = m_MapSize.y/LMHBattle.m_fMapAspectRatio;
		float fColliderThickness = m_ColliderSize;
		float fColliderThicknessY = m_ColliderSize/LMHBattle.m_fMapAspectRatio;
		
		BoxCollider2D boxCollider;
		
		// Top
		boxCollider	= gameObject.AddComponent<BoxCollider2D>();
		boxCollider.sharedMaterial = m_Material;
		boxCollider.size = new Vector2(fMapX, fColliderThicknessY);
		// Each wall's inner edge lies on the map edge. A map height of 1200 with ratio 1.5 gives
		// 800 and a wall 666.67 thick, so a centre at 733.33 puts the inner edge at 400.
		boxCollider.center = new Vector2(0.0f, fMapY/2.0f + fColliderThicknessY/2.0f);
			
		// Bottom
		boxCollider	= gameObject.AddComponent<BoxCollider2D>();
		boxCollider.sharedMaterial = m_Material;
		boxCollider.size = new Vector2(fMapX, fColliderThicknessY);
		boxCollider.center = new Vector2(0.0f, -(fMapY/2.0f + fColliderThicknessY/2.0f));
		
		// Right
		boxCollider	= gameObject.AddComponent<BoxCollider2D>();
		boxCollider.sharedMaterial = m_Material;
		boxCollider.size = new Vector2(fColliderThickness, fMapY);
		boxCollider.center = new Vector2(fMapX/2.0f + fColliderThickness/2.0f, 0.0f);
		
		// Left
		boxCollider	= gameObject.AddComponent<BoxCollider2D>();
		boxCollider.sharedMaterial = m_Material;
		boxCollider.size = new Vector2(fColliderThickness, fMapY);
		boxCollider.center = new Vector2(-(fMapX/2.0f + fColliderThickness/2.0f), 0.0f);
		
		// Zoning...
		m_nDivideX = 3;
		m_nDivideY = 3;
		
		foreach(SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			LMHBattle.Instance.ResetCustomMaterial(spriteRenderer);
		}
	}
	
	public void ShuffleMapZone	(int nDivideX, int nDivideY)
	{
		m_nDivideX = nDivideX;
		m_nDivideY = nDivideY;
		m_aZoneShuffle = new int[m_nDivideX*m_nDivideY];
		for(int i=0; i<(m_nDivideX*m_nDivideY); i++)
		{
			// Zones are numbered from 1, because GetZoneRect treats 0 as any zone.
			m_aZoneShuffle[i] = i+1;
		}
		int nLength = m_aZoneShuffle.Length;
		for(int i=0 ; i<nLength ; ++i)
		{
			// Every slot swaps with a random slot anywhere in the array, so the result stays a
			// permutation of 1..N.
			int nRandomIndex = Random.Range(0, nLength);
			
			int nTemp = m_aZoneShuffle[nRandomIndex];
			m_aZoneShuffle[nRandomIndex] = m_aZoneShuffle[i];
			m_aZoneShuffle[i] = nTemp;
		}
	}
	
	public Rect GetZoneRect(int nZone)
	{
		float fMapX_BreathSpaced = m_MapSize.x*0.95f;
		float fMapY_BreathSpaced = m_MapSize.y*0.95f/LMHBattle.m_fMapAspectRatio;	//ux UI좌표 기준이기 때문에 Aspect Ratio로 y축 유닛을 보정해줘야 해상도가 다르더라도 같은 UI위치로 표시됨...
		float fZoneSizeX = fMapX_BreathSpaced/(float)(m_nDivideX);
		float fZoneSizeY = fMapY_BreathSpaced/(float)(m_nDivideY);		
		
		//Special Zone(0)
		if(nZone==0)	{	nZone = Random.Range(0, m_nDivideX*m_nDivideY)+1;	}
		if(nZone<1 || nZone>(m_nDivideX*m_nDivideY))
		{
			Debug.LogError("GetZoneRect(" + nZone + ") : zone is out of range");
			nZone = Random.Range(0, m_nDivideX*m_nDivideY)+1;
		}
		nZone = m_aZoneShuffle[nZone-1];
		
		//각 좌표별 단순계산으로 좌표를 구하므로 순서에 상관이 없음...(for loop이 필요없음)
		int nZoneX = (nZone-1)%m_nDivideX;
		int nZoneY = (nZone-1)/m_nDivideX;		
		
		Rect rect = new Rect();
		rect.Set(nZoneX*fZoneSizeX-fMapX_BreathSpaced*0.5f,
			     fMapY_BreathSpaced*0.5f-((nZoneY+1)*fZoneSizeY),
			     fZoneSizeX,
			     fZoneSizeY);

		return rect;
	}
}
