/*
 * Builds the game's data tables from text assets assigned on this component and shares them
 * through a static Instance. Awake calls InitDataTables, which creates one table object per asset
 * and loads each one; the read-only properties then return those objects.
 */
using UnityEngine;

public class RALTENORDataTableManager : MonoBehaviour
{
    public static RALTENORDataTableManager Instance = null;

    public TextAsset m_TextAssetCharacterSpriteTable;
    private RALTENORDataTable_CharacterSprite m_DT_CharacterSprite;
    public RALTENORDataTable_CharacterSprite CharacterSprite { get { return m_DT_CharacterSprite; } }

    public TextAsset m_TextAssetPlayerTable;
    private RALTENORDataTable_Player m_DT_Player;
    public RALTENORDataTable_Player PlayerTable { get { return m_DT_Player; } }

    public TextAsset m_TextAssetEnemyTable;
    private RALTENORDataTable_Enemy m_DT_Enemy;
    public RALTENORDataTable_Enemy EnemyTable { get { return m_DT_Enemy; } }

    public TextAsset m_TextAssetSkillTable;
    private RALTENORDataTable_Skill m_DT_Skill;
    public RALTENORDataTable_Skill SkillTable { get { return m_DT_Skill; } }

    public TextAsset m_TextAssetItemTable;
    private RALTENORDataTable_Item m_DT_Item;
    public RALTENORDataTable_Item ItemTable { get { return m_DT_Item; } }

    public TextAsset m_TextAssetEffectTable;
    private RALTENORDataTable_Effect m_DT_Effect;
    public RALTENORDataTable_Effect EffectTable { get { return m_DT_Effect; } }

    void Awake()
    {
        InitDataTables();

        Instance = this;
    }

    public void DestroyDataTables()
    {
        // Only clears the static reference; the tables stay held by this component.
        Instance = null;
    }

    public void InitDataTables()
    {
        // Calling this again replaces every table with a newly created and loaded one.
        Instance = this;
        m_DT_CharacterSprite = new RALTENORDataTable_CharacterSprite();
        m_DT_Player = new RALTENORDataTable_Player();
        m_DT_Enemy = new RALTENORDataTable_Enemy();
        m_DT_Skill = new RALTENORDataTable_Skill();
        m_DT_Item = new RALTENORDataTable_Item();
        m_DT_Effect = new RALTENORDataTable_Effect();

        // Loading runs in this order, which differs from the construction order above; each
        // LoadDataTable's bool result is ignored.
        m_DT_CharacterSprite.LoadDataTable(m_TextAssetCharacterSpriteTable);
        m_DT_Skill.LoadDataTable(m_TextAssetSkillTable);
        m_DT_Player.LoadDataTable(m_TextAssetPlayerTable);
        m_DT_Enemy.LoadDataTable(m_TextAssetEnemyTable);
        m_DT_Item.LoadDataTable(m_TextAssetItemTable);
        m_DT_Effect.LoadDataTable(m_TextAssetEffectTable);
    }
}
