/*
 * Shows the current level's one-based number and name, refreshing on Start and whenever
 * OnReloadLevel is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : MonoBehaviour
{
    public Text levelNumber;
    public Text levelName;

    public void UpdateCurrentLevel()
    {
        CurrentLevelManager clm = Toolbox.Instance.GetComponent<CurrentLevelManager>();

        // A null slot leaves both labels unchanged. Index 0 displays as "Level 1:".
        if (clm.m_Levels[clm.m_LevelIndex] != null)
        {
            levelName.text = clm.m_Levels[clm.m_LevelIndex].GetComponent<LevelInfo>().levelName;
            levelNumber.text = "Level " + (clm.m_LevelIndex + 1) + ":";
        }
    }

    void Start()
    {
        UpdateCurrentLevel();
    }

    public void OnReloadLevel()
    {
        UpdateCurrentLevel();
    }
}
