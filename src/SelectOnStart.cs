/*
 * Each time the object is enabled, waits 0.1 seconds of scaled time and then selects its
 * Selectable, giving it UI focus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SelectOnStart : MonoBehaviour
{    
    void OnEnable()
    {
        StartCoroutine(SetSelected());
    }    

    IEnumerator SetSelected()
    {
        yield return new WaitForSeconds(.1F);
        Selectable selectable = this.GetComponent<Selectable>();
        selectable.Select();
    }
}
