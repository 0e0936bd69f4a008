/*
 * Plain holder for a character's base combat stats, all public fields with no logic; construction
 * and ClearValues both reset every value to zero.
 */
using UnityEngine;

public class RALTENORCharacterBaseData
{
	public int	m_HP;
	public int	m_RANGE;
	public int	m_SIGHT;
	public int	m_DEF;
	public int	m_MDEF;
	public int	m_ATK_MIN;
	public int	m_ATK_MAX;
	public float	m_ATK_SPD;
	public float	m_MOV_SPD;
	public float	m_CRITICAL;
	public int	m_ATK_DMG;

    public RALTENORCharacterBaseData()
    {
        ClearValues();
    }

    public void ClearValues()
   	{
		m_HP = 0;
		m_RANGE = 0;
		m_SIGHT = 0;
		m_DEF = 0;
		m_MDEF = 0;
		m_ATK_MIN = 0;
		m_ATK_MAX = 0;
		m_ATK_SPD = 0;
		m_MOV_SPD = 0;
		m_CRITICAL = 0;
		m_ATK_DMG = 0;
    }
}
