/*
 * Unity component that only exposes a toggle key, defaulting to Menu.
 */
using UnityEngine;

public class LMConsole : MonoBehaviour
{
    public KeyCode toggleKey = KeyCode.Menu;
}
