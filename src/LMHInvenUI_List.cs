/*
 * Inventory list type that adds nothing to LMUIWrapList.
 */
using UnityEngine;


public class LMHInvenUI_List : LMUIWrapList
{

}
