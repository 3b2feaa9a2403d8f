/*
 * Connects the customization menu's sliders and buttons to the AccessoryManager held on the
 * Toolbox singleton, and steps the CurrentLevelManager's level index. Awake fetches the manager
 * once. For each of the eight colors, Awake copies the manager's color into a private cache and
 * moves that color's red, green and blue sliders to match it. Each per-channel setter rebuilds its
 * cached color with one channel replaced, then passes the whole color to the manager's matching
 * setter. The cache must therefore hold the manager's current color before any setter runs, or the
 * other two channels would be lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryProxy : MonoBehaviour
{
    /// <summary>
    /// Looked up once in Awake and null-checked before every use, so the proxy still works as a
    /// plain UI when no AccessoryManager is on the Toolbox.
    /// </summary>
    private AccessoryManager accessoryManager;

    /// <summary>
    /// Each cached color below is the only place the two untouched channels come from when a
    /// single-channel setter rebuilds the color. Until Awake fills it, the cache is the default
    /// Color, with all four components at zero.
    /// </summary>
    private Color hairColor;
    /// <summary>
    /// Each group of three sliders holds one color's red, green and blue channels in the 0 to 1
    /// range that Color uses.
    /// </summary>
    public Slider redSlider;
    public Slider greenSlider;
    public Slider blueSlider;

    private Color faceColor;
    public Slider redFaceSlider;
    public Slider greenFaceSlider;
    public Slider blueFaceSlider;

    private Color shirtColor;
    public Slider redShirtSlider;
    public Slider greenShirtSlider;
    public Slider blueShirtSlider;

    private Color pantsColor;
    public Slider redPantsSlider;
    public Slider greenPantsSlider;
    public Slider bluePantsSlider;

    private Color skinColor;
    public Slider redSkinSlider;
    public Slider greenSkinSlider;
    public Slider blueSkinSlider;

    private Color shoeColor;
    public Slider redShoeSlider;
    public Slider greenShoeSlider;
    public Slider blueShoeSlider;

    private Color cupColor;
    public Slider redCupSlider;
    public Slider greenCupSlider;
    public Slider blueCupSlider;

    private Color walletColor;
    public Slider redWalletSlider;
    public Slider greenWalletSlider;
    public Slider blueWalletSlider;

    void Awake()	// in my dodgy time optimization version, I put the initialistation in Awake rather tan Start so that it could get 
    {				// initialized before the ui object it tries to initialize in Start.
        // Toolbox.Instance goes through the Singleton base, so this is the same manager object
        // that other scripts reach.
        accessoryManager = Toolbox.Instance.GetComponent<AccessoryManager>();

        if (accessoryManager)
        {
            // The cache is filled before the sliders are moved. If a slider's change event calls
            // one of the setters, that setter then combines the new channel with the manager's
            // real color rather than with a zeroed default.
            hairColor = accessoryManager.hairColor;
            redSlider.value = accessoryManager.hairColor.r;
            greenSlider.value = accessoryManager.hairColor.g;
            blueSlider.value = accessoryManager.hairColor.b;

            faceColor = accessoryManager.faceAccessoryColor;
            redFaceSlider.value = accessoryManager.faceAccessoryColor.r;
            greenFaceSlider.value = accessoryManager.faceAccessoryColor.g;
            blueFaceSlider.value = accessoryManager.faceAccessoryColor.b;

            shirtColor = accessoryManager.shirtColor;
            redShirtSlider.value = accessoryManager.shirtColor.r;
            greenShirtSlider.value = accessoryManager.shirtColor.g;
            blueShirtSlider.value = accessoryManager.shirtColor.b;

            pantsColor = accessoryManager.pantsColor;
            redPantsSlider.value = accessoryManager.pantsColor.r;
            greenPantsSlider.value = accessoryManager.pantsColor.g;
            bluePantsSlider.value = accessoryManager.pantsColor.b;

            skinColor = accessoryManager.skinColor;
            redSkinSlider.value = accessoryManager.skinColor.r;
            greenSkinSlider.value = accessoryManager.skinColor.g;
            blueSkinSlider.value = accessoryManager.skinColor.b;

            shoeColor = accessoryManager.shoeColor;
            redShoeSlider.value = accessoryManager.shoeColor.r;
            greenShoeSlider.value = accessoryManager.shoeColor.g;
            blueShoeSlider.value = accessoryManager.shoeColor.b;

            cupColor = accessoryManager.cupColor;
            redCupSlider.value = accessoryManager.cupColor.r;
            greenCupSlider.value = accessoryManager.cupColor.g;
            blueCupSlider.value = accessoryManager.cupColor.b;

            walletColor = accessoryManager.walletColor;
            redWalletSlider.value = accessoryManager.walletColor.r;
            greenWalletSlider.value = accessoryManager.walletColor.g;
            blueWalletSlider.value = accessoryManager.walletColor.b;
        }

		// Starts the manager's audio only when it is not already playing, so reopening this menu
		// does not restart the track. It assumes the manager's object has an AudioSource.
		if (accessoryManager && !accessoryManager.GetComponent<AudioSource>().isPlaying)
		{
			accessoryManager.GetComponent<AudioSource>().Play();
		}
    }

    /// <summary>
    /// Every setter follows the same pattern. For example, with a cached hair color of (0.2, 0.5,
    /// 0.8), SetHairColorRed(0.9) stores (0.9, 0.5, 0.8) and sends that to the manager.
    /// </summary>
    public void SetHairColorRed(float r)
    {
        // The three-argument Color constructor sets alpha to 1, so any alpha in the manager's
        // original color is replaced after the first slider change.
        hairColor = new Color(r, hairColor.g, hairColor.b);

        // Without a manager, the cache still changes, but nothing else sees the new color.
        if (accessoryManager)
        {
            accessoryManager.SetHairColor(hairColor);
        }
    }

    public void SetHairColorGreen(float g)
    {
        hairColor = new Color(hairColor.r, g, hairColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetHairColor(hairColor);
        }
    }

    public void SetHairColorBlue(float b)
    {
        hairColor = new Color(hairColor.r, hairColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetHairColor(hairColor);
        }
    }

    /// <summary>
    /// Face, shirt, pants, skin, shoe, cup and wallet setters repeat the hair pattern, each with
    /// its own cache and its own manager setter.
    /// </summary>
    public void SetFaceColorRed(float r)
    {
        faceColor = new Color(r, faceColor.g, faceColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetFaceColor(faceColor);
        }
    }

    public void SetFaceColorGreen(float g)
    {
        faceColor = new Color(faceColor.r, g, faceColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetFaceColor(faceColor);
        }
    }

    public void SetFaceColorBlue(float b)
    {
        faceColor = new Color(faceColor.r, faceColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetFaceColor(faceColor);
        }
    }

    public void SetShirtColorRed(float r)
    {
        shirtColor = new Color(r, shirtColor.g, shirtColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetShirtColor(shirtColor);
        }
    }

    public void SetShirtColorGreen(float g)
    {
        shirtColor = new Color(shirtColor.r, g, shirtColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetShirtColor(shirtColor);
        }
    }

    public void SetShirtColorBlue(float b)
    {
        shirtColor = new Color(shirtColor.r, shirtColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetShirtColor(shirtColor);
        }
    }

    public void SetPantsColorRed(float r)
    {
        pantsColor = new Color(r, pantsColor.g, pantsColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetPantsColor(pantsColor);
        }
    }

    public void SetPantsColorGreen(float g)
    {
        pantsColor = new Color(pantsColor.r, g, pantsColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetPantsColor(pantsColor);
        }
    }

    public void SetPantsColorBlue(float b)
    {
        pantsColor = new Color(pantsColor.r, pantsColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetPantsColor(pantsColor);
        }
    }

    public void SetSkinColorRed(float r)
    {
        skinColor = new Color(r, skinColor.g, skinColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetSkinColor(skinColor);
        }
    }

    public void SetSkinColorGreen(float g)
    {
        skinColor = new Color(skinColor.r, g, skinColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetSkinColor(skinColor);
        }
    }

    public void SetSkinColorBlue(float b)
    {
        skinColor = new Color(skinColor.r, skinColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetSkinColor(skinColor);
        }
    }

    public void SetShoeColorRed(float r)
    {
        shoeColor = new Color(r, shoeColor.g, shoeColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetShoeColor(shoeColor);
        }
    }

    public void SetShoeColorGreen(float g)
    {
        shoeColor = new Color(shoeColor.r, g, shoeColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetShoeColor(shoeColor);
        }
    }

    public void SetShoeColorBlue(float b)
    {
        shoeColor = new Color(shoeColor.r, shoeColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetShoeColor(shoeColor);
        }
    }

    public void SetCupColorRed(float r)
    {
        cupColor = new Color(r, cupColor.g, cupColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetCupColor(cupColor);
        }
    }

    public void SetCupColorGreen(float g)
    {
        cupColor = new Color(cupColor.r, g, cupColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetCupColor(cupColor);
        }
    }

    public void SetCupColorBlue(float b)
    {
        cupColor = new Color(cupColor.r, cupColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetCupColor(cupColor);
        }
    }

    public void SetWalletColorRed(float r)
    {
        walletColor = new Color(r, walletColor.g, walletColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetWalletColor(walletColor);
        }
    }

    public void SetWalletColorGreen(float g)
    {
        walletColor = new Color(walletColor.r, g, walletColor.b);

        if (accessoryManager)
        {
            accessoryManager.SetWalletColor(walletColor);
        }
    }

    public void SetWalletColorBlue(float b)
    {
        walletColor = new Color(walletColor.r, walletColor.g, b);

        if (accessoryManager)
        {
            accessoryManager.SetWalletColor(walletColor);
        }
    }

    /// <summary>
    /// Hair and face styles are cycled entirely by the manager; the proxy only forwards the button
    /// press.
    /// </summary>
    public void SetNextHair()
    {
        if (accessoryManager)
        {
            accessoryManager.SetNextHair();
        }
    }

    public void SetNextFace()
    {
        if (accessoryManager)
        {
            accessoryManager.SetNextFace();
        }
    }


    /// <summary>
    /// Runs only when an AccessoryManager was found in Awake, even though only the
    /// CurrentLevelManager is changed.
    /// </summary>
    public void SelectNextLevel()
    {
        if (accessoryManager)
        {
            CurrentLevelManager clm = Toolbox.Instance.GetComponent<CurrentLevelManager>();
            if (clm)
            {
                clm.m_LevelIndex++;
                // Wraps forward: with three levels, index 2 becomes 3 and is reset to 0.
                if (clm.m_LevelIndex >= clm.m_Levels.Length)
                {
                    clm.m_LevelIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Same guards as SelectNextLevel, stepping the index the other way.
    /// </summary>
    public void SelectPreviousLevel()
    {
        if (accessoryManager)
        {
            CurrentLevelManager clm = Toolbox.Instance.GetComponent<CurrentLevelManager>();
            if (clm)
            {
                clm.m_LevelIndex--;
                // Wraps backward: with three levels, index 0 becomes -1 and is set to 2.
                if (clm.m_LevelIndex < 0)
                {
                    clm.m_LevelIndex = clm.m_Levels.Length - 1;
                }
            }
        }
    }


}
