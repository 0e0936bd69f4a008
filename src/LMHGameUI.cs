/*
 * Base contract for game-mode UI panels: start and stop hooks, optional hooks given the
 * neighbouring game mode, and back-button handling.
 */
using UnityEngine;

public abstract class LMHGameUI : MonoBehaviour 
{
	public abstract void StartLMHGameUI();
	public abstract void StopLMHGameUI();
	
	public virtual void StartLMHGameUI_Prev(LMHSceneGame.eGameMode prevGameMode) { }
	public virtual void StopLMHGameUI_Next(LMHSceneGame.eGameMode nextGameMode) { }
	
	
	public abstract bool OnBackButtonPressed();
}
