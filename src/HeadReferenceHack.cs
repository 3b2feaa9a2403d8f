/*
 * Empty marker component that CameraManager.Respawn uses to find the mouth.
 */
using UnityEngine;

public class HeadReferenceHack : MonoBehaviour
{        
    
}
