/*
 * Holds the display name that LevelUI reads from the current entry in the CurrentLevelManager's
 * level list.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public string levelName;
}
