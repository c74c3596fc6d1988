/*
 * On each GUI pass, draws the owning console's window and writes the possibly dragged rectangle
 * back to the console.
 */
using UnityEngine;

public class EffectsConsoleGUI : MonoBehaviour
{
    [HideInInspector]
    public EffectsConsole parent;

    void OnGUI()
    {
        parent.windowRect = GUILayout.Window(123456, parent.windowRect, parent.ConsoleWindow, "Console");
    }
}
