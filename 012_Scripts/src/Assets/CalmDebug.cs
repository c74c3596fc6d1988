/*
 * Keeps a smoothed frame time and draws a frames-per-second counter at the top of the screen. It
 * also passes the inspector frame-rate target to the engine whenever that target changes. Update
 * computes the count; OnGUI only reads it.
 */
using UnityEngine;

public class CalmDebug : MonoBehaviour
{
    private int fps;
    private int fpsLast;
    private float deltaTime;
    public bool isFpsPrinted = true;
    public int fpsTarget = 119;

    private void Update()
    {
        // This is a moving average with weight 0.1. At 0.01 seconds, one frame of 0.02 moves it
        // only to 0.011, so a single spike barely changes the counter.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        // fpsLast makes the engine call happen once per change. Targets below 10 are ignored, and
        // the previous rate stays in force.
        if (fpsTarget != fpsLast && fpsTarget >= 10)
        {
            fpsLast = fpsTarget;
            Application.targetFrameRate = fpsTarget;
        }

        fps = (int)Mathf.Floor(1.0f / deltaTime);
    }

    private void OnGUI()
    {
        if (isFpsPrinted == true)
        {
            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.UpperCenter;
            style.fontSize = (int)Mathf.Max(Screen.width * 0.02f, 14.0f);
            string text = string.Format("" + fps + " FPS", new object[0]);
            style.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

            // Below 57 the text is drawn red; otherwise it stays black.
            if (fps<57)
            {
                style.normal.textColor = new Color(0.9f, 0.0f, 0.0f, 1.0f);
            }

            GUI.Label(new Rect(8, (int)(Screen.height * 0.0425f), Screen.width-6, Screen.height-16), text, style);
        }
    }
}
