/*
 * Card reader for the turnstile. A collider tagged Card unlocks the gate, tints the sensor light
 * and plays a sound. Update then counts down m_UnlockTimer seconds before Reset relocks the gate
 * and restores the light. OnGUI shows the countdown as a label that fades from white to red.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TurnstileSensor : MonoBehaviour
{
    public GameObject m_Turnstile;
    public GameObject m_MainCamera;
    public float m_UnlockTimer;
    public float m_RemainingTime;
    public Light m_SensorLight;
    public Color m_SensorColor;

    public AudioClip m_ConfirmSound;
    private Color m_DefaultColor;
    private bool m_Unlocked;

    private GUIStyle m_GUIStyle;

    // Use this for initialization
    void Start()
    {
        // Start runs after Awake, so the light found there is available here, and its starting
        // color is saved before Reset uses it.
        m_DefaultColor = m_SensorLight.color;
        Reset();
    }

    void Awake()
    {
        // Looked up by tag, so any turnstile assigned in the inspector is replaced.
        m_Turnstile = GameObject.FindGameObjectWithTag("TurnStyle");
        m_SensorLight = gameObject.GetComponentInChildren<Light>();
        m_GUIStyle = new GUIStyle();
        m_GUIStyle.fontSize = 40;
    }

    // Update is called once per frame
    void Update()
    {
        if(m_Unlocked)
        {
            m_RemainingTime -= Time.deltaTime;
        }

        // While locked, the remaining time stays at m_UnlockTimer, so this fires only after an
        // unlock has run out. If m_UnlockTimer is zero or less, Reset runs every frame.
        if (m_RemainingTime <= 0)
        {
            Reset();
        }
    }

    /// <summary>
    /// Each card entry calls Unlock again but does not restart the countdown.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Card"))
        {
            m_Turnstile.GetComponent<Turnstile>().Unlock();
            m_SensorLight.color = m_SensorColor;
            m_Unlocked = true;

            // Play the confirmation sound
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource)
            {
                audioSource.clip = m_ConfirmSound;
                audioSource.Play();
            }
        }
    }

    private void Reset()
    {
        // Without a turnstile, m_Unlocked is never cleared, so the countdown keeps running and
        // Reset repeats every frame once it reaches zero.
        if (m_Turnstile)
        {
            m_Turnstile.GetComponent<Turnstile>().Lock();
            m_Unlocked = false;
        }

        m_RemainingTime = m_UnlockTimer;
        m_SensorLight.color = m_DefaultColor;
    }

    private void OnGUI()
    {
        string timeString = string.Empty;
        if (m_Unlocked)
        {
            // For example, 75.4 seconds gives minutes "1" and seconds "15", which are padded to
            // "01:15".
            string minuteString = ((int)(m_RemainingTime / 60)).ToString();
            string secondString = ((int)(m_RemainingTime % 60)).ToString();

            if (minuteString.Length < 2)
            {
                minuteString = "0" + minuteString;
            }

            if (secondString.Length < 2)
            {
                secondString = "0" + secondString;
            }
            timeString = minuteString + ":" + secondString;

            // Green and blue follow the fraction of time left, so half the time gives (1, 0.5,
            // 0.5) and the text turns red near zero.
            m_GUIStyle.normal.textColor = new Color(1, m_RemainingTime / m_UnlockTimer, m_RemainingTime / m_UnlockTimer, 1);
        }
        // Drawn even when locked, with an empty string so nothing shows.
        GUI.Label(new Rect(10, 10, Screen.width - 20, 30), timeString, m_GUIStyle);
    }
}
