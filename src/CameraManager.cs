/*
 * Runs the play session: it spawns the player tank, reloads the current level and toggles a pause
 * menu. Respawn replaces every Player-tagged object with a new prefab instance and rewires
 * DrinkCoffee to track the new tank's body and mouth. Pausing disables each tank's TankController
 * and zeroes its animator speeds. Update keeps the cursor locked during play and free while
 * paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour
{
    public GameObject m_SpawnPoint;
    public GameObject m_PlayerPrefab;
    public GameObject m_ActiveCamera;
    public GameObject m_EscapeMenu;
    public GameObject m_Canvas;
    private bool m_CurrentlyPaused;

    private void Start()
    {
        Respawn();

        CurrentLevelManager levels = Singleton<Toolbox>.Instance.GetComponent<CurrentLevelManager>();
        levels.ReloadLevel();
    }

    private void Update()
    {
        if (Input.GetButtonDown("Respawn"))
        {
            Respawn();

            CurrentLevelManager levels = Singleton<Toolbox>.Instance.GetComponent<CurrentLevelManager>();            
            // Unlike Start, this path also broadcasts OnReloadLevel to every component under the
            // canvas.
            levels.SendMessage("ReloadLevel");
            m_Canvas.BroadcastMessage("OnReloadLevel");
        }

        if (Input.GetButtonDown("Cancel"))
        {
            m_EscapeMenu.SetActive(!m_EscapeMenu.activeSelf);
            m_CurrentlyPaused = m_EscapeMenu.activeSelf;

            GameObject[] tankPlayers = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in tankPlayers)
            {
                TankController controller = player.GetComponent<TankController>();

                // Speeds are zeroed first because a disabled controller stops running FixedUpdate.
                // Without this, the animator would keep playing the last move and turn values.
                if (m_CurrentlyPaused && controller.controller != null)
                {                    
                    controller.controller.SetFloat("MoveSpeed", 0.0f);
                    controller.controller.SetFloat("TurnSpeed", 0.0f);
                }

                controller.enabled = !m_CurrentlyPaused;
            }           
        }

        // Always grab the cursor if we're not paused but currently released
        if (!m_CurrentlyPaused && Cursor.visible == true)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        // Always free the cursor if we're currently paused
        else if (m_CurrentlyPaused)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Respawn()
    {
        GameObject[] tankPlayers = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in tankPlayers)
        {
            Destroy(player);
        }

        GameObject coffee = GameObject.FindGameObjectWithTag("Mouth");
        GameObject newTank = (GameObject)Instantiate(m_PlayerPrefab, m_SpawnPoint.transform.position, m_SpawnPoint.transform.rotation);

        // The DrinkCoffee on the Mouth-tagged object is repointed at the new tank. Its body
        // becomes the tank root, and its mouth becomes the child carrying HeadReferenceHack.
        DrinkCoffee script = coffee.GetComponent<DrinkCoffee>();                
        script.body = newTank;
        script.mouth = newTank.GetComponentInChildren(typeof(HeadReferenceHack)).gameObject;

        GameObject turnstile = GameObject.FindGameObjectWithTag("TurnStyle");
        turnstile.transform.rotation = Quaternion.identity;
    }
}
