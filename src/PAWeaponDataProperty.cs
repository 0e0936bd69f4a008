/*
 * Holds one weapon's ID, name, sound type, level, victory probability and pocket bonus as values
 * fixed by the constructor and readable only through getters, with ID and level unsigned.
 */
using System;

public class PAWeaponDataProperty
{
    private UInt32 m_weaponID;
    private string m_weaponName;
    private int m_soundType;
    private UInt32 m_weaponLevel;
    private int m_victoryProbability;
    private int m_pocketBonus;

    /// <summary>
    /// Stores each argument unchanged in its field; nothing is range-checked, so a null name or a
    /// negative probability or bonus is kept as passed.
    /// </summary>
    public PAWeaponDataProperty(UInt32 id, string name, int soundType, UInt32 level, int vicProb, int pockBonus)
    {
        m_weaponID = id;
        m_weaponName = name;
        m_soundType = soundType;
        m_weaponLevel = level;
        m_victoryProbability = vicProb;
        m_pocketBonus = pockBonus;
    }

    public UInt32 WeaponID
    {
        get
        {
            return this.m_weaponID;
        }
    }

    public string WeaponName
    {
        get
        {
            return this.m_weaponName;
        }
    }

    public int SoundType
    {
        get
        {
            return this.m_soundType;
        }
    }

    public UInt32 WeaponLevel
    {
        get
        {
            return this.m_weaponLevel;
        }
    }

    public int VictoryProbability
    {
        get
        {
            return this.m_victoryProbability;
        }
    }

    public int PocketBonus
    {
        get
        {
            return this.m_pocketBonus;
        }
    }

}
