/*
 * Links a coffee object to the player tank. It follows the tank's mouth and, while drinking,
 * raises the tank's speeds, which otherwise decay toward a floor.
 */
using UnityEngine;

public class DrinkCoffee : MonoBehaviour
{
    public GameObject body;
    public GameObject mouth;

	// Update is called once per frame
	void Update()
    {
        transform.position = mouth.transform.position;
	}

    public float GetBoostLevel()
    {
        TankController controller = body.GetComponent<TankController>();
        // Maps moveSpeed from its 2 to 4 range onto 0 to 1, so a speed of 3 gives 0.5.
        return (controller.moveSpeed / 2) - 1;
    }

    void FixedUpdate()
    {
        TankController controller = body.GetComponent<TankController>();
        // Animator speed runs from 1 at the floor of 2 to 2 at the cap of 4.
        body.GetComponent<Animator>().speed = controller.moveSpeed / 2;
        controller.moveSpeed -= 0.25f * Time.deltaTime;
        controller.turnSpeed -= 7.5f * Time.deltaTime;

        if (controller.moveSpeed < 2)
        {
            controller.moveSpeed = 2;
        }

        if (controller.turnSpeed < 60)
        {
            controller.turnSpeed = 60;
        }
    }

    public void Drink()
    {
        TankController controller = body.GetComponent<TankController>();
        // The gains are scaled by deltaTime, so they accumulate per second of repeated calls.
        controller.moveSpeed += 1.5f * Time.deltaTime;
        controller.turnSpeed += 45f * Time.deltaTime;

        if (controller.moveSpeed > 4)
        {
            controller.moveSpeed = 4;
        }

        if (controller.turnSpeed > 120)
        {
            controller.turnSpeed = 120;
        }
    }
}
