/*
 * Holds inspector-assigned TextAsset references, one field per text category, for other code to
 * read; it has no logic of its own.
 */
using UnityEngine;

[AddComponentMenu("LMH/LMHTextAssets")]
public class LMHTextAssets : MonoBehaviour
{
  public TextAsset CommonTextAsset;
  public TextAsset SkillTextAsset;
  public TextAsset ItemTextAsset;
  public TextAsset NpcTextAsset;
  public TextAsset QuestTextAsset;
  public TextAsset TipTextAsset;
  public TextAsset CreditTextAsset;
  public TextAsset LocalTextAsset;
  public TextAsset AchievementTextAsset;
}
