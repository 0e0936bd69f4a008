/*
 * Contract for sprites that can be depth-sorted, typed and hit-tested by position and radius.
 */
using UnityEngine;

public interface ILMHSpriteSort
{
    void ISS_ChangeDepth(int nDepth);
    int ISS_CompareSortPositionTo(ILMHSpriteSort compareObj);
    LMHBattle.eSpriteType ISS_GetSpriteType();
    bool ISS_IsIn_Bottom(Vector3 vecPos, float fCheckRadius);
    bool ISS_IsIn_Body(Vector3 vecPos, float fCheckRadius);
}
