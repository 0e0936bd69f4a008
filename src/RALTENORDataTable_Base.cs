/*
 * Contract for every data table: parse from a TextAsset, returning success.
 */
using UnityEngine;

public abstract class RALTENORDataTable_Base
{
    public abstract bool LoadDataTable(TextAsset ta);
}
