using UnityEngine;

/// <summary>
/// Base class for the one object of type T. Instance returns the T already in the scene if there
/// is one, else makes a new GameObject holding a T; either way it is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    // Set when a singleton is destroyed; while it is set, Instance returns null so that nothing
    // creates a new one during shutdown. Toolbox resets it after destroying a duplicate.
    public static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }

            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(singleton) " + typeof(T));
                    _instance = singleton.AddComponent<T>();
                }

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
