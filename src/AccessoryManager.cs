/*
 * Holds the character's current accessory choices and colors for AccessoryLoader to read. The
 * methods only store values, so the look changes only once the loader refreshes.
 */
using UnityEngine;

public class AccessoryManager : MonoBehaviour
{
	// Settable accessories
	public GameObject[] hair;
	public GameObject[] face;
	public GameObject[] leftHand;

	public GameObject currentHair;
	public GameObject currentFace;
	public GameObject currentHand;

	/// <summary>
	/// Indices start at 0 and are advanced before use, so with three hair prefabs successive
	/// SetNextHair calls pick elements 1, 2, 0, 1.
	/// </summary>
	private int hairIndex;
	private int faceIndex;

	public Color hairColor;
	public Color faceAccessoryColor;
	public Color shirtColor;
	public Color pantsColor;
	public Color skinColor;
	public Color shoeColor;
	public Color cupColor;
	public Color walletColor;

	public void SetNextHair()
    {        
        hairIndex++;
        if (hairIndex >= this.hair.Length)
        {
            hairIndex = 0;
        }
        currentHair = this.hair[hairIndex];        
    }

    public void SetNextFace()
    {
        faceIndex++;
        // Wraps to 0 past the end, so with one prefab every call selects that same prefab again.
        if (faceIndex >= this.face.Length)
        {
            faceIndex = 0;
        }
        currentFace = this.face[faceIndex];
    }

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1.
    /// </summary>
    public void SetHairColor(float r, float g, float b)
    {
        hairColor = new Color(r, g, b);
    }

    public void SetHairColor(Color color)
    {
        hairColor = color;
    }

    public void SetFaceColor(Color color)
    {
        faceAccessoryColor = color;
    }

    public void SetShirtColor(Color color)
    {
        shirtColor = color;
    }

    public void SetPantsColor(Color color)
    {
        pantsColor = color;
    }

    public void SetSkinColor(Color color)
    {
        skinColor = color;
    }

    public void SetShoeColor(Color color)
    {
        shoeColor = color;
    }

    public void SetCupColor(Color color)
    {
        cupColor = color;
    }

    public void SetWalletColor(Color color)
    {
        walletColor = color;
    }
}
