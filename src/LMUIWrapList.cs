using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Vertical list of cells cloned from m_MoleculeTemplate, one per data row. Row r sits at
/// m_OriginalStartYPos - m_MoleculeHeight * r; subclasses bind the rows in updateItem.
/// </summary>
public class LMUIWrapList : MonoBehaviour
{
	// The cell the rows are cloned from; it is hidden once the list is built. Clones are named
	// "<template name>_<n>", the names their buttons report.
	public LMUIWrapList_Molecule m_MoleculeTemplate;

	protected List<LMUIWrapList_Molecule> m_childMolecules = new List<LMUIWrapList_Molecule>();
	protected bool m_bInitialized = false;

	// Rows run from 0 down to m_minIndex as in LMHInvenUI, so a list of n rows has m_minIndex -(n-1).
	protected int m_minIndex = 0;
	protected int m_MoleculeHeight = 100;
	protected int m_OriginalStartYPos = 0;
	// Row shown by the first cell.
	protected int m_topMolRealIndex = 0;

	/// <summary>
	/// Rebuilds the list for the current row count: clears the old cells, clones more if needed,
	/// then binds and places one cell per row. Unused cells stay hidden.
	/// </summary>
	protected void initialize()
	{
		foreach (LMUIWrapList_Molecule mol in m_childMolecules)
		{
			mol.ClearMolecule();
		}

		int nRowCount = 1 - m_minIndex;

		if (m_childMolecules.Count < nRowCount)
		{
			// Cloned while active so the clones run Awake; the template itself stays hidden.
			m_MoleculeTemplate.gameObject.SetActive(true);
			for (int i = m_childMolecules.Count; i < nRowCount; ++i)
			{
				LMUIWrapList_Molecule mol = Instantiate(m_MoleculeTemplate) as LMUIWrapList_Molecule;
				mol.transform.parent = transform;
				mol.transform.localScale = Vector3.one;
				mol.name = string.Format("{0}_{1}", m_MoleculeTemplate.name, i);

				m_childMolecules.Add(mol);
			}
			m_MoleculeTemplate.gameObject.SetActive(false);
		}

		// A cell shows again only when updateItem binds it to a row.
		for (int i = 0; i < m_childMolecules.Count; ++i)
		{
			m_childMolecules[i].gameObject.SetActive(false);

			if (i < nRowCount)
				updateItem(m_childMolecules[i], i, m_topMolRealIndex + i);
		}

		updateContent();
	}

	/// <summary>
	/// Keeps every cell at the position of the row it shows.
	/// </summary>
	protected void updateContent()
	{
		Vector3 templatePos = m_MoleculeTemplate.transform.localPosition;

		for (int i = 0; i < m_childMolecules.Count; ++i)
		{
			float fYPos = m_OriginalStartYPos - m_MoleculeHeight * (m_topMolRealIndex + i);
			m_childMolecules[i].transform.localPosition = new Vector3(templatePos.x, fYPos, templatePos.z);
		}
	}

	/// <summary>
	/// Binds cell index to row realIdx; subclasses check the row against their data first.
	/// </summary>
	protected virtual void updateItem(LMUIWrapList_Molecule mol, int index, int realIdx)
	{
		mol.Initialize(this, realIdx);
	}
}
