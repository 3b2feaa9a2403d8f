/*
 * Handles collisions from its own particle system. A hit on an object with DrinkCoffee refills it;
 * a hit elsewhere leaves a stain decal parented to the struck object, at most once per quarter
 * second.
 */
using UnityEngine;

public class StainReceiver : MonoBehaviour
{
    public ParticleSystem part;
    public ParticleCollisionEvent[] collisionEvents;
    public GameObject stainDecal;

    private float timeSinceLastDrip;

    // Use this for initialization
    void Start ()
    {
        part = GetComponent<ParticleSystem>();
        // Starts with room for 16 events; OnParticleCollision grows the array when the system
        // needs more.
        collisionEvents = new ParticleCollisionEvent[16];
    }
	

	void FixedUpdate ()
    {
        // Counts up in FixedUpdate; only decal spawning resets it.
        timeSinceLastDrip += Time.deltaTime;
    }

    void OnParticleCollision(GameObject other)
    {
        int safeLength = part.GetSafeCollisionEventSize();

        // The array only grows, so it is reallocated at most when the safe size rises.
        if (collisionEvents.Length < safeLength)
        {
            collisionEvents = new ParticleCollisionEvent[safeLength];
        }

        int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        if (numCollisionEvents > 0)
        {
            // See if we hit our coffee mug to refill it
            if (other.GetComponent<DrinkCoffee>() != null)
            {
                other.GetComponent<DrinkCoffee>().Drink();
            }
            // otherwise, spawn a decal on flat ground
            else if (timeSinceLastDrip > 0.25f)
            {
                // Uses only the first event. Slow drips and objects with a Rigidbody get no decal,
                // and the timer is reset only when a decal is actually made.
                if(collisionEvents[0].velocity.magnitude > 0.2f && other.GetComponent<Rigidbody>() == null)
                {
                    timeSinceLastDrip = 0;
                    GameObject decal = Instantiate(stainDecal, collisionEvents[0].intersection, Quaternion.FromToRotation(Vector3.up, collisionEvents[0].normal)) as GameObject;
                    decal.transform.SetParent(other.transform);
                }
            }
        }
    }
}
