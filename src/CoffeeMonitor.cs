/*
 * Tracks how much coffee a cup holds. While the cup is tipped too far, it drains the coffee and
 * plays a spill effect, and it reports the remaining fraction to the HUD every frame.
 */
using UnityEngine;

public class CoffeeMonitor : MonoBehaviour
{
    public float spillAngle;
    public GameObject spillFX;
    public float coffeeSpillPerSecond;
    public float coffeeCapacity;
    public GameObject coffeeHUD;
    private float currentCoffeeAmount;

    private void Awake()
    {
        spillFX = GetComponentInChildren<ParticleSystem>().gameObject;
        currentCoffeeAmount = coffeeCapacity;

        coffeeHUD = GameObject.FindGameObjectWithTag("HUD");
    }

    private void Update()
    {
        Vector3 angles = this.transform.eulerAngles;
        // Euler angles come back in 0 to 360, so each axis is tested both ways. With spillAngle
        // 30, x at 40 or 320 spills and 350 does not. An empty cup never spills.
        bool tippedPast = (currentCoffeeAmount > 0) ? ((Mathf.Abs(angles.x) > spillAngle) && (angles.x < 180) || (angles.x < (360 - spillAngle)) && (angles.x > 180) || (Mathf.Abs(angles.z) > spillAngle) && (angles.z < 180) || (angles.z < (360 - spillAngle)) && (angles.z > 180)) : false;
        ParticleSystem spillEffect = spillFX.GetComponent<ParticleSystem>();
        // Disable/Enable spilling
        var emission = spillEffect.emission;
        if (tippedPast)
        {
            emission.enabled = true;            
            currentCoffeeAmount -= coffeeSpillPerSecond * Time.deltaTime;
        }
        else
        {
            emission.enabled = false;
            // Resetting the time makes the effect start from its beginning at the next spill.
            spillEffect.time = 0;
        }

        // Update HUD
        if (coffeeHUD)
        {
            coffeeHUD.SendMessage("UpdateCoffee", GetCoffeeLevel());
        }

        if (spillEffect)
        {
            spillEffect.transform.localEulerAngles = new Vector3(270.0f, 0.0f, 0.0f);
        }
    }

    public float GetCoffeeLevel()
    {
        // The fraction starts at 1 from Awake and falls as coffee spills.
        return currentCoffeeAmount / coffeeCapacity;
    }
}
