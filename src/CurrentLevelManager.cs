/*
 * Keeps one level prefab instance alive at a time, swapping it on select, reload or skip, and
 * counts the seconds the current one has run.
 */
using UnityEngine;

public class CurrentLevelManager : MonoBehaviour
{
    public GameObject[] m_Levels;
    private GameObject m_ActiveLevel;
    public int m_LevelIndex;

    public float m_LevelTimer;

    void Start ()
    {
        m_LevelIndex = 0;
    }
	
    public void DisableAll()
    {
        Object.Destroy(m_ActiveLevel);
    }

    public void SkipLevel()
    {
        IncrementLevelIndex();
        SelectLevel(m_LevelIndex);
    }

    void Update()
    {
        m_LevelTimer += Time.deltaTime;
    }

    public void ReloadLevel()
    {
        AudioSource audio = Singleton<Toolbox>.Instance.GetComponent<AudioSource>();
        // Index 13 stops the Toolbox audio on reload as well as on increment. Wrapping past the
        // last level restarts it.
        if (m_LevelIndex == 13)
        {
            audio.Stop();
        }

        SelectLevel(m_LevelIndex);
    }

    public void IncrementLevelIndex()
    {
        AudioSource audio = Singleton<Toolbox>.Instance.GetComponent<AudioSource>();        
        m_LevelIndex++;

        if (m_LevelIndex == 13)
        {
            audio.Stop();
        }

        if (m_LevelIndex > m_Levels.Length - 1)
        {
            m_LevelIndex = 0;
            audio.Play();
        }
    }

    public void SelectLevel(int index)
    {
        DisableAll();

        // Each select destroys the old instance and spawns a fresh copy at the origin, so a reload
        // resets all level state and m_LevelTimer.
        m_ActiveLevel = (GameObject)Instantiate(m_Levels[index], Vector3.zero, Quaternion.identity);
        m_ActiveLevel.SetActive(true);

        m_LevelTimer = 0.0f;
    }
}
