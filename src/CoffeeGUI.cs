/*
 * Draws the coffee HUD with immediate-mode GUI on every OnGUI call. It shows a respawn image near
 * the lower-right corner when flagged, a mug, and a vertical bar whose filled part is clipped by
 * nested GUI groups. Other scripts change the display only through UpdateCoffee and ShowRespawn.
 */
using UnityEngine;

public class CoffeeGUI : MonoBehaviour
{
    public float m_BarDisplay; //between 0.0 and 1.0
    public Vector2 m_Pos = new Vector2(20, 40);
    public Vector2 m_Size = new Vector2(60, 20);
    public Texture2D m_ProgressBarEmpty;
    public Texture2D progressBarFull;

	public Vector2 m_MugPos = new Vector2(20, 40);
	public Vector2 m_MugSize = new Vector2(60, 20);
	public Texture2D m_Mug;

    public Texture2D m_Respawn;
    public bool m_ShowRespawn;

    public void OnGUI()
    {
        // Draw respawn image if active
        if (m_ShowRespawn)
        {
            GUI.DrawTexture(new Rect(Screen.width - 320, Screen.height - 200, 299, 163), m_Respawn);
        }

		// draw the mug:
		GUI.DrawTexture(new Rect(m_MugPos.x, m_MugPos.y, m_MugSize.x, m_MugSize.y), m_Mug);

		// draw the background:
		GUI.BeginGroup(new Rect(m_Pos.x, m_Pos.y, m_Size.x, m_Size.y));
        GUI.DrawTexture(new Rect(0, 0, m_Size.x, m_Size.y), m_ProgressBarEmpty);

        // draw the filled-in part:
        GUI.BeginGroup(new Rect(0, 0, m_Size.x, m_Size.y * m_BarDisplay));
        GUI.DrawTexture(new Rect(0, 0, m_Size.x, m_Size.y), progressBarFull);
        GUI.EndGroup();

        GUI.EndGroup();
    }

    // Show new level of coffee
    public void UpdateCoffee(float level)
    {
        // Stores the inverse, so a full level of 1 draws an empty fill. CameraTrigger undoes this
        // to recover the coffee left.
        m_BarDisplay = 1.0f - level;
    }

    public void ShowRespawn(bool active)
    {
        m_ShowRespawn = active;
    }
}
