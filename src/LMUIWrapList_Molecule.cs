using UnityEngine;

/// <summary>
/// One cell of an LMUIWrapList. The list binds it to a data row with Initialize and unbinds it
/// with ClearMolecule before the list is rebuilt.
/// </summary>
public class LMUIWrapList_Molecule : MonoBehaviour
{
	/// <summary>
	/// Shows the cell; subclasses fill it from the owner's row realIdx.
	/// </summary>
	public virtual void Initialize(LMUIWrapList owner, int realIdx)
	{
		gameObject.SetActive(true);
	}

	public virtual void ClearMolecule()
	{
	}
}
