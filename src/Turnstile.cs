/*
 * Turnstile gate controlled by Rigidbody constraints. Locking freezes all position and rotation;
 * unlocking frees only rotation about Y so the gate can spin. Both changes apply after a
 * one-second delay and then update m_IsLocked.
 */
using UnityEngine;
using System.Collections;

public class Turnstile : MonoBehaviour
{
    public bool m_IsLocked;

    // Use this for initialization
    IEnumerator Start()
    {
        // Applies the inspector's locked setting at start, so it too takes effect one second after
        // Start.
        if(m_IsLocked)
        yield return StartCoroutine("Lock_Coroutine");
    }

    protected IEnumerator Unlock_Coroutine()
    {
        // m_IsLocked changes only when the delay ends, so it stays at its old value during that
        // second.
        yield return new WaitForSeconds(1);
        Rigidbody rigidBody = GetComponent<Rigidbody>();
        // Leaves FreezeRotationY off so the gate can turn only about its vertical axis.
        rigidBody.constraints = RigidbodyConstraints.FreezePositionX |
                                     RigidbodyConstraints.FreezePositionY |
                                     RigidbodyConstraints.FreezePositionZ |
                                     RigidbodyConstraints.FreezeRotationX |
                                     RigidbodyConstraints.FreezeRotationZ;
        m_IsLocked = false;
    }

    protected IEnumerator Lock_Coroutine()
    {
        yield return new WaitForSeconds(1);
        Rigidbody rigidBody = GetComponent<Rigidbody>();
        rigidBody.constraints = RigidbodyConstraints.FreezePositionX |
                                     RigidbodyConstraints.FreezePositionY |
                                     RigidbodyConstraints.FreezePositionZ |
                                     RigidbodyConstraints.FreezeRotationX |
                                     RigidbodyConstraints.FreezeRotationZ |
                                     RigidbodyConstraints.FreezeRotationY;
        m_IsLocked = true;
    }

    public void Unlock()
    {
        StartCoroutine("Unlock_Coroutine");
    }

    public void Lock()
    {
        StartCoroutine("Lock_Coroutine");
    }
}
