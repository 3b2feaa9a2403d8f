/*
 * Dresses a character from the choices stored in the AccessoryManager on the shared Toolbox
 * singleton. On Awake, and on each later call to RefreshAccessories, it swaps the hair and face
 * prefabs parented to headBone. It also pushes the manager's colors into the body materials and
 * gives every part the same outline shader. A choice set on the manager does not show until this
 * refresh runs.
 */
using UnityEngine;

public class AccessoryLoader : MonoBehaviour
{
    public Transform headBone;
    public Material skinMaterial;
    public Material shirtMaterial;
    public Material pantsMaterial;
    public Material shoeMaterial;
    public Material cupMaterial;
    public Material walletMaterial;
    /// <summary>
    /// The hair clone now on the head, kept so the next refresh can destroy it before spawning a
    /// replacement.
    /// </summary>
    private GameObject currentHair;
    private GameObject currentFace;

	// Use this for initialization
	void Awake()
    {
        RefreshAccessories();
	}

    public void RefreshAccessories()
    {
        AccessoryManager manager = Singleton<Toolbox>.Instance.GetComponent<AccessoryManager>();
        
		// The old clone is removed even when no new hair is chosen, so a null selection leaves the
		// head bare.
		if (currentHair != null)
        {
            Destroy(currentHair);
        }

        if (manager.currentHair != null)
        {
            GameObject hairClone = (GameObject) Instantiate(manager.currentHair, headBone.transform.position, headBone.transform.rotation);
            // Spawning at the bone's pose and then parenting to it places the clone with no local
            // offset and makes it follow head animation.
            hairClone.transform.SetParent(headBone);
            Renderer hairRenderer = hairClone.GetComponentInChildren<Renderer>();
            // Renderer.material hands this renderer its own material copy, so the shader and color
            // change only this clone. Only the first renderer found among the children is touched.
            hairRenderer.material.shader = Shader.Find("Toon/Lit Outline");
            hairRenderer.material.SetColor("_Color", manager.hairColor);
            currentHair = hairClone;
        }

        if (currentFace != null)
        {
            Destroy(currentFace);
        }

        if (manager.currentFace != null)
        {
            GameObject faceClone =  (GameObject) Instantiate(manager.currentFace, headBone.transform.position, headBone.transform.rotation);
            faceClone.transform.SetParent(headBone);
            Renderer faceRenderer = faceClone.GetComponentInChildren<Renderer>();
            faceRenderer.material.shader = Shader.Find("Toon/Lit Outline");
            // Face accessories follow the same steps as hair, with their own clone field and
            // faceAccessoryColor.
            faceRenderer.material.SetColor("_Color", manager.faceAccessoryColor);
            currentFace = faceClone;
        }

        // Set Shirt Color
        if (shirtMaterial != null)
        {
            // These fields are material assets edited directly, not per-renderer copies, so every
            // renderer sharing them takes the new shader and color. A null field is skipped.
            shirtMaterial.shader = Shader.Find("Toon/Lit Outline");
            shirtMaterial.SetColor("_Color", manager.shirtColor);
        }

        // Set Pants Color
        if (pantsMaterial != null)
        {
            pantsMaterial.shader = Shader.Find("Toon/Lit Outline");
            pantsMaterial.SetColor("_Color", manager.pantsColor);
        }

        // Set Skin Tone Color
        if (skinMaterial != null)
        {
            skinMaterial.shader = Shader.Find("Toon/Lit Outline");
            skinMaterial.SetColor("_Color", manager.skinColor);
        }

        // Set Shoe Color
        if (shoeMaterial != null)
        {
            shoeMaterial.shader = Shader.Find("Toon/Lit Outline");
            shoeMaterial.SetColor("_Color", manager.shoeColor);
        }

        // Set Cup Color
        if (cupMaterial != null)
        {
            cupMaterial.shader = Shader.Find("Toon/Lit Outline");
            cupMaterial.SetColor("_Color", manager.cupColor);
        }

        // Set Wallet Color
        if (walletMaterial != null)
        {
            walletMaterial.shader = Shader.Find("Toon/Lit Outline");
            walletMaterial.SetColor("_Color", manager.walletColor);
        }
    }
}
