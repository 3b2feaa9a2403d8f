/*
 * Each physics step reads the boost level from the DrinkCoffee on the object tagged Mouth and
 * shows the bar panel with the full bar scaled to that level, hiding the panel once the level is
 * near zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostMonitor : MonoBehaviour
{
	public GameObject barPanel;
	public Image emptyBar;
	public Image fullBar;

	void FixedUpdate ()
    {
		GameObject player = GameObject.FindGameObjectWithTag("Mouth");  
		DrinkCoffee coffee = player.GetComponent<DrinkCoffee>();

		float boostAmount = coffee.GetBoostLevel();

		// Between 0.001 and 0.01 neither branch runs, so the panel keeps its last visibility and
		// scale.
		if (boostAmount > 0.01f)
		{
			barPanel.SetActive(true);
			fullBar.rectTransform.localScale = new Vector3(boostAmount, 1, 1);
		}

		else if (boostAmount <= 0.001f)
		{
			barPanel.SetActive(false);
		}
	}
}
