/*
 * Main-menu button handlers: load the first level scene, quit, and flip the customization and
 * level panels between shown and hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject customizationPanel;
    public GameObject levelPanel;

    public void StartPlaying()
    {
        SceneManager.LoadScene("Level01");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ToggleCustomization()
    {
        customizationPanel.SetActive(!customizationPanel.activeSelf);
    }

    public void ToggleLevelPanel()
    {
        levelPanel.SetActive(!levelPanel.activeSelf);
    }
}
