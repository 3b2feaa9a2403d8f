/*
 * Each frame, swings one Light's intensity smoothly between 0 and 1 once per second, and at start
 * gathers objects tagged "Lights".
 */
using UnityEngine;
using System;
[Serializable]
public class DimLights : MonoBehaviour
{
    public GameObject[] lights;
    public Light pulse;
    public virtual void Start()
    {
        lights = GameObject.FindGameObjectsWithTag("Lights");
    }

    public virtual void Update()
    {
        // One full cosine period per second of game time.
        float angle = (Time.time / 1f) * 2 * Mathf.PI;
        // Maps cosine from -1..1 to 0..1: t=0 gives 1, t=0.5 gives 0.
        float pulseCycle = (Mathf.Cos(angle) * 0.5f) + 0.5f;
        pulse.intensity = pulseCycle;
    }
}
