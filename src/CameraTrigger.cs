/*
 * Invisible trigger volume that switches to its own camera when the player enters it. When it is
 * marked as the final camera, it also scores the level from the remaining coffee and the elapsed
 * time and shows the end-level panel with a message based on the coffee left.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public GameObject m_MyCamera;
    public GameObject m_TheManager;
    public bool m_IsFinalCam;
    public GameObject m_EndLevelHUD;

    // Use this for initialization
    void Start()
    {
        // The volume is only a sensor, so its mesh is hidden at runtime.
        Renderer triggerRenderer = GetComponent<Renderer>();
        triggerRenderer.enabled = false;

        // The manager and HUD references are found by tag, which overwrites anything assigned in
        // the inspector.
        m_TheManager = GameObject.FindGameObjectWithTag("CameraManager");

        // Get the score panel
        m_EndLevelHUD = GameObject.FindGameObjectWithTag("EndLevelHUD");
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only an object tagged Player switches cameras; any other collider is ignored.
        if (other.CompareTag("Player"))
        {
            // Turn off all the other cameras
            Camera[] cameras = FindObjectsOfType<Camera>();

            // Disables every Camera in the scene, including this one's, before the one below is
            // turned back on, so exactly this camera stays active.
            foreach(Camera cam in cameras)
            {
                cam.enabled = false;
            }

            // Turn on this camera
            m_MyCamera.GetComponent<Camera>().enabled = true;

            // The object that goes away when a meeting is finished
            if (m_IsFinalCam)
            {
                // If there is an end level success
                if (m_EndLevelHUD && !m_EndLevelHUD.activeSelf)
                {
                    CurrentLevelManager clm = Toolbox.Instance.GetComponent<CurrentLevelManager>();
                    clm.SendMessage("IncrementLevelIndex");

                    // Get the coffee level and make a score to represent it
                    CoffeeGUI coffeeUI = GameObject.FindGameObjectWithTag("HUD").GetComponent<CoffeeGUI>();

                    // CoffeeGUI stores one minus the coffee level, so this gives the level back.
                    // For example, a level of 0.85 is stored as 0.15, is recovered here as 0.85,
                    // and selects the solid-plan message.
                    float coffeeRemaining = 1.0f - coffeeUI.m_BarDisplay;
                    string flavorText = "You Made It To Your Meeting!\nBut you fell asleep right away.\nPress A to go to the next one.";

                    // Thresholds are strict: exactly 0.9 falls to the 0.8 branch, and 0.1 or below
                    // keeps the default fell-asleep text.
                    if (coffeeRemaining > 0.95f)
                    {
                        flavorText = "You Made It To Your Meeting Early!\nEveryone was amazed by you!\nPress A to go to the next one.";
                    }
                    else if(coffeeRemaining > 0.9f)
                    {
                        flavorText = "You Made It To Your Meeting!\nYou had great ideas.\nPress A to go to the next one.";
                    }
					else if (coffeeRemaining > 0.8f)
					{
						flavorText = "You Got To Your Meeting!\nYour team made a solid plan.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.7f)
					{
						flavorText = "You Got To Your Meeting!\nYou started to lose focus in it.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.6f)
					{
						flavorText = "You Got To Your Meeting Late.\nYou forgot what it was about.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.5f)
					{
						flavorText = "You Got To Your Meeting Groggy.\nYou didn't say a word.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.4f)
					{
						flavorText = "You Got To Your Meeting Sleepy.\nYou made a terrible decision.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.3f)
					{
						flavorText = "You Barely Got To Your Meeting.\nYou started to nod off.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.2f)
					{
						flavorText = "You Somehow Got To Your Meeting.\nYou were asleep the whole time.\nPress A to go to the next one.";
					}
					else if (coffeeRemaining > 0.1f)
					{
						flavorText = "You Missed Your Meeting.\nYou fell asleep on the way there.\nPress A to go to the next one.";
					}


					// Rounds through F0 formatting before parsing, so 0.85 of coffee gives 4250
					// points.
					int coffeeScore = int.Parse((coffeeRemaining * 5000).ToString("F0"));
                    // For example, a timer of 45 seconds gives (1 - 0.75) * 60000 = 15000. Times
                    // over 60 seconds give a negative score.
                    int timeScore = int.Parse(((1.0f - clm.m_LevelTimer / 60) * 60000).ToString("F0")); // 60 seconds is the time limit here.

                    // Show the score panel
                    m_EndLevelHUD.SetActive(true);
                    // The coffee left is passed as a percentage, which EndLevelUI truncates for
                    // display.
                    m_EndLevelHUD.GetComponent<EndLevelUI>().EndLevelResult(clm.m_LevelTimer, timeScore, coffeeRemaining * 100, coffeeScore, flavorText);
                }
            }
            else if(m_EndLevelHUD)
            {
                // Passing through any non-final camera trigger hides the end-level panel.
                m_EndLevelHUD.SetActive(false);
            }
        }
    }
}
