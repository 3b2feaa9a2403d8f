using UnityEngine;

// A Toolbox class; descended from Singleton.
// Note lack of () after the ": Singleton" declaration
// Declare public methods/properties as normal.

public class Toolbox : Singleton<Toolbox>
{
    protected Toolbox() { } // Prevents multiple copies

    void Start()
    {
        // If you need to initialise with custom properties this is a good
        // place to do it.
        Toolbox[] otherToolboxes = FindObjectsOfType<Toolbox>();
        // FindObjectsOfType includes this instance, so more than one means a duplicate. The
        // duplicate's whole GameObject is destroyed at once.
        if (otherToolboxes.Length > 1)
        {
            DestroyImmediate(gameObject);
            Singleton<Toolbox>.applicationIsQuitting = false;
            return;
        }        
    }

	void Awake()
	{
		
	}

	// Register a component with the toolbox from anywhere in the game
	public static T RegisterComponent<T>() where T : Component
	{
		// Repeated calls return the same component.
		return Singleton<Toolbox>.Instance.GetOrAddComponent<T>();
	}
}
