// The start: does the host's part that the Unity editor and player would do. It builds what the
// Toolbox and the scenes MainMenu and Level01 hold (plain objects and blank placeholders for the
// art), runs frames of 0.02 s and turns the typed commands of the README into input, clicks and
// trigger events.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Length of one frame in seconds; wait turns seconds into frames by dividing by it, so "wait
    /// 1" runs 50 frames and Boot's "wait 0.06" runs 3.
    /// </summary>
    public const float Step = 0.02f;

    /// <summary>
    /// BuildToolbox makes one level prefab per entry, in this order: index 0, "Reception", becomes
    /// Level1 and the last becomes Level14.
    /// </summary>
    static readonly string[] s_LevelNames = { "Reception", "Open Plan", "Copy Room", "Kitchen", "Mail Room", "Stairwell", "Break Room",
        "Archive", "Server Room", "Corner Office", "Cafeteria", "Rooftop", "Basement", "Boardroom" };
    /// <summary>
    /// With the three channels this gives 24 sliders; each entry must match a field and a setter of
    /// AccessoryProxy, since BuildMainMenu finds both by name through reflection.
    /// </summary>
    static readonly string[] s_Parts = { "Hair", "Face", "Shirt", "Pants", "Skin", "Shoe", "Cup", "Wallet" };
    /// <summary>
    /// The player prefab built in BuildToolbox and handed to CameraManager each time Level01 is
    /// built.
    /// </summary>
    static GameObject s_Player;
    /// <summary>
    /// Six materials in the order Skin, Shirt, Pants, Shoe, Cup, Wallet, which Dress reads by
    /// index; BuildToolbox fills the array before it first calls Dress, and BuildMainMenu's Dress
    /// call relies on that.
    /// </summary>
    static Material[] s_Materials;

    /// <summary>
    /// Reads commands until input ends or the game asks to quit; a failing command prints its
    /// exception message and the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        // QuitRequested is tested before ReadLine, so once the game quits no further line is
        // consumed.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        Console.WriteLine(Host.QuitRequested ? "the game quit" : "end of input");
    }

    /// <summary>Starts the engine afresh, builds the Toolbox and comes up in the main menu.</summary>
    public static void Boot()
    {
        Host.Reset();
        Host.RegisterScene("Boot", BuildToolbox);
        Host.RegisterScene("MainMenu", BuildMainMenu);
        Host.RegisterScene("Level01", BuildLevel01);
        // BuildToolbox ends by loading MainMenu itself, so booting leads straight to the menu.
        SceneManager.LoadScene("Boot");
        // Lets a few frames pass before the first typed command is read.
        Run("wait 0.06");
    }

    /// <summary>One typed command; all but wait, show and gui then run one frame.</summary>
    public static void Run(string line)
    {
        // Only spaces separate words, and runs of them count as one.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing, not even a frame.
        if (words.Length == 0)
        {
            return;
        }
        // Rejoins a name that contains spaces, so "show Open Plan" becomes the two words "show"
        // and "Open Plan"; no other command does this.
        if (words[0] == "show" && words.Length > 2)
        {
            words = new[] { "show", string.Join(" ", words.Skip(1)) };
        }
        // The key is the command and its word count, so "click Play" gives "click/2"; a known
        // command with the wrong number of words, such as "wait" alone, falls to default.
        switch (words[0] + "/" + words.Length)
        {
            case "wait/2":
                // A time under half a frame, or a negative one, rounds to zero frames; the loop
                // also stops as soon as the game asks to quit.
                for (int frames = (int)Math.Round(Number(words[1]) / Step); frames > 0 && !Host.QuitRequested; frames--)
                {
                    Host.Frame(Step);
                }
                // wait, show and gui return here, skipping the single frame that the other
                // commands run at the end.
                return;
            case "show/2":
                Show(Find(words[1]));
                return;
            case "gui/1":
                Host.Drawn.ForEach(d => Console.WriteLine(d));
                return;
            case "axis/3":
                Host.SetAxis(words[1], Number(words[2]));
                break;
            case "press/2":
                Host.Press(words[1]);
                break;
            case "click/2":
                // Calls the button's listeners directly; Shown first requires the button to be
                // active in the hierarchy.
                Shown<Button>(words[1]).onClick.Invoke();
                break;
            case "slide/3":
                Shown<Slider>(words[1]).value = Number(words[2]);
                break;
            case "touch/3":
                // Sends OnTriggerEnter to every script on the first object, passing the second
                // object's Collider; if the second object has none, the message carries null.
                Find(words[1]).SendMessage("OnTriggerEnter", Find(words[2]).GetComponent<Collider>());
                break;
            case "hit/3":
                GameObject target = Find(words[2]);
                // Fakes one particle collision from the first object's ParticleSystem on the
                // second object, hitting at the second object's world position and moving straight
                // down.
                Host.Hit(Find(words[1]).GetComponent<ParticleSystem>(), target,
                    new ParticleCollisionEvent { intersection = target.transform.position, normal = Vector3.up, velocity = new Vector3(0, -1, 0) });
                break;
            case "tilt/5":
                // Sets the local rotation, so a child's world tilt also depends on its parents;
                // Euler applies z, then x, then y.
                Find(words[1]).transform.localRotation = Quaternion.Euler(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            default:
                // Returns without a frame, like wait, show and gui.
                Console.WriteLine("unknown command: " + line.Trim());
                return;
        }
        // Each command that reaches here, and only those, is followed by exactly one frame of Step
        // seconds.
        Host.Frame(Step);
    }

    /// <summary>
    /// Parses with the invariant culture so "0.5" reads the same on every system locale; a
    /// malformed number throws FormatException, which Main prints.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Turns a missing object into an ArgumentException naming it, which Main prints as the
    /// command's error.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject go = Host.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return go;
    }

    /// <summary>
    /// Objects under an inactive parent fail here, so for example NextHair cannot be clicked while
    /// CustomisationPanel is inactive.
    /// </summary>
    static T Shown<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        if (!go.activeInHierarchy || go.GetComponent<T>() == null)
        {
            throw new ArgumentException("no " + typeof(T).Name + " named " + name + " is shown");
        }
        return go.GetComponent<T>();
    }

    /// <summary>
    /// The active flag printed is the object's own, not its hierarchy's, while position and
    /// rotation are in world space.
    /// </summary>
    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive") + " position " + go.transform.position + " rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // Walks from the component's own type up to, but not including, Component, so members
            // that Component and Object declare are left out.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Indexed properties are skipped because they cannot be read without
                    // arguments.
                    if (m is FieldInfo || (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0))
                    {
                        object value = m is FieldInfo ? ((FieldInfo)m).GetValue(c) : ((PropertyInfo)m).GetValue(c);
                        Console.WriteLine("    " + m.Name + " " + Describe(value));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prints arrays element by element and Unity objects that are null or destroyed as "null", and
    /// replaces newlines with " / " so each member stays on one output line.
    /// </summary>
    static string Describe(object value)
    {
        if (value is Array)
        {
            return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Describe)) + "]";
        }
        return value is UnityEngine.Object && !(UnityEngine.Object)value ? "null" : (value ?? "null").ToString().Replace("\n", " / ");
    }

    /// <summary>
    /// The new object starts at the origin and SetParent keeps that world pose, so its local
    /// position becomes minus the parent's position: Spill, made under Cup at (0.3, 1.2, 0.3), ends
    /// at local (-0.3, -1.2, -0.3), and SensorLight ends at (-1, -1, -11).
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    /// <summary>
    /// Putting RectTransform first makes the new object get a RectTransform in place of a plain
    /// Transform.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        return Make(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
    }

    static Text Label(string name, GameObject parent) { return Ui(name, parent, typeof(Text)).GetComponent<Text>(); }

    /// <summary>
    /// Listeners run in the order given, so NextHair calls SetNextHair before RefreshAccessories.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params UnityAction[] calls)
    {
        GameObject button = Ui(name, parent, typeof(Button));
        Array.ForEach(calls, button.GetComponent<Button>().onClick.AddListener);
        return button;
    }

    /// <summary>
    /// A 1 by 1 named texture that stands in for the HUD's art.
    /// </summary>
    static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

    /// <summary>
    /// Returns the same object so that it can wrap Make or Ui inline.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void Dress(AccessoryLoader loader, GameObject head)
    {
        loader.headBone = head.transform;
        loader.skinMaterial = s_Materials[0];
        loader.shirtMaterial = s_Materials[1];
        loader.pantsMaterial = s_Materials[2];
        loader.shoeMaterial = s_Materials[3];
        loader.cupMaterial = s_Materials[4];
        loader.walletMaterial = s_Materials[5];
    }

    /// <summary>
    /// The Toolbox and the prefabs, kept across loads under an inactive holder where nothing
    /// updates or finds them; then the main menu.
    /// </summary>
    static void BuildToolbox()
    {
        AccessoryManager accessories = Toolbox.RegisterComponent<AccessoryManager>();
        CurrentLevelManager levels = Toolbox.RegisterComponent<CurrentLevelManager>();
        Toolbox.RegisterComponent<AudioSource>().clip = new AudioClip { name = "Music" };
        GameObject prefabs = Inactive(Make("Prefabs", null));
        UnityEngine.Object.DontDestroyOnLoad(prefabs);

        // Three hair and three face prefabs under the holder; the first of each is the starting
        // choice.
        accessories.hair = Enumerable.Range(1, 3).Select(i => Make("Hair" + i, prefabs, typeof(Renderer))).ToArray();
        accessories.face = Enumerable.Range(1, 3).Select(i => Make("Face" + i, prefabs, typeof(Renderer))).ToArray();
        accessories.currentHair = accessories.hair[0];
        accessories.currentFace = accessories.face[0];
        accessories.hairColor = new Color(0.35f, 0.2f, 0.1f);
        accessories.faceAccessoryColor = new Color(0.1f, 0.1f, 0.1f);
        accessories.shirtColor = new Color(0.9f, 0.9f, 1f);
        accessories.pantsColor = new Color(0.2f, 0.2f, 0.3f);
        accessories.skinColor = new Color(0.95f, 0.8f, 0.7f);
        accessories.shoeColor = new Color(0.15f, 0.1f, 0.05f);
        accessories.cupColor = new Color(1f, 1f, 1f);
        accessories.walletColor = new Color(0.4f, 0.25f, 0.1f);

        // One Stain prefab that all fourteen coffee machines share.
        GameObject stain = Make("Stain", prefabs, typeof(Renderer));
        levels.m_Levels = s_LevelNames.Select((levelName, i) =>
        {
            GameObject level = Make("Level" + (i + 1), prefabs, typeof(LevelInfo));
            level.GetComponent<LevelInfo>().levelName = levelName;
            Make("Floor", level, typeof(Collider));
            // Each level prefab gets a Floor collider and a CoffeeMachine at local (2, 1.5, 6).
            GameObject machine = Make("CoffeeMachine", level, typeof(ParticleSystem), typeof(StainReceiver));
            machine.transform.localPosition = new Vector3(2, 1.5f, 6);
            machine.GetComponent<StainReceiver>().stainDecal = stain;
            return level;
        }).ToArray();

        s_Materials = new[] { "Skin", "Shirt", "Pants", "Shoe", "Cup", "Wallet" }.Select(n => new Material(Shader.Find("Standard")) { name = n }).ToArray();

        // The player prefab lives under the inactive holder, so it stays out of play until it is
        // copied.
        s_Player = Make("Player", prefabs, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(TankController), typeof(AccessoryLoader));
        s_Player.tag = "Player";
        TankController tank = s_Player.GetComponent<TankController>();
        tank.controller = s_Player.GetComponent<Animator>();
        tank.pitchCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        tank.moveSpeed = 2;
        tank.turnSpeed = 60;
        tank.buttSpeed = 1;
        // Head is placed after it is made, so it sits 1.7 above the player; Dress uses it as the
        // head bone.
        GameObject head = Make("Head", s_Player, typeof(HeadReferenceHack));
        head.transform.localPosition = new Vector3(0, 1.7f, 0);
        Dress(s_Player.GetComponent<AccessoryLoader>(), head);
        GameObject cup = Make("Cup", s_Player, typeof(CoffeeMonitor));
        cup.transform.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
        CoffeeMonitor coffee = cup.GetComponent<CoffeeMonitor>();
        coffee.spillAngle = 40;
        coffee.coffeeCapacity = 1;
        coffee.coffeeSpillPerSecond = 0.2f;
        Make("Spill", cup, typeof(ParticleSystem));
        Make("Card", s_Player, typeof(Collider)).tag = "Card";

        SceneManager.LoadScene("MainMenu");
    }

    static void BuildMainMenu()
    {
        GameObject menu = Make("Menu", null, typeof(MenuManager), typeof(StoreManager), typeof(AccessoryProxy));
        MenuManager manager = menu.GetComponent<MenuManager>();
        AccessoryProxy proxy = menu.GetComponent<AccessoryProxy>();
        GameObject canvas = Ui("Canvas", null, typeof(LevelUI));
        LevelUI levelUI = canvas.GetComponent<LevelUI>();
        // Both panels start inactive, so the buttons and sliders on them cannot be used until the
        // panel is shown.
        manager.customizationPanel = Inactive(Ui("CustomisationPanel", canvas));
        manager.levelPanel = Inactive(Ui("LevelPanel", canvas));

        // Each slider is wired to its own setter: redSlider to SetHairColorRed, redShirtSlider to
        // SetShirtColorRed, and so on.
        foreach (string part in s_Parts)
        {
            foreach (string channel in new[] { "Red", "Green", "Blue" })
            {
                // Skin with Blue gives blueSkinSlider, wired to SetSkinColorBlue.
                string field = channel.ToLowerInvariant() + (part == "Hair" ? "" : part) + "Slider";
                Slider slider = Ui(field, manager.customizationPanel, typeof(Slider)).GetComponent<Slider>();
                // GetField gives null for a missing public field, and SetValue then throws.
                typeof(AccessoryProxy).GetField(field).SetValue(proxy, slider);
                // CreateDelegate throws if AccessoryProxy has no matching instance method taking
                // one float.
                slider.onValueChanged.AddListener((UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), proxy, "Set" + part + "Color" + channel));
            }
        }

        // The menu's own preview figure, whose accessories NextHair and NextFace refresh.
        GameObject preview = Make("Preview", null, typeof(AccessoryLoader));
        AccessoryLoader loader = preview.GetComponent<AccessoryLoader>();
        Dress(loader, Make("PreviewHead", preview));
        levelUI.levelNumber = Label("LevelNumber", manager.levelPanel);
        levelUI.levelName = Label("LevelName", manager.levelPanel);

        Button("Play", canvas, manager.StartPlaying).AddComponent<SelectOnStart>();
        Button("Quit", canvas, manager.QuitGame);
        Button("Customise", canvas, manager.ToggleCustomization);
        Button("Levels", canvas, manager.ToggleLevelPanel);
        Button("Store", canvas, menu.GetComponent<StoreManager>().GoToSteamPage);
        Button("NextHair", manager.customizationPanel, proxy.SetNextHair, loader.RefreshAccessories);
        Button("NextFace", manager.customizationPanel, proxy.SetNextFace, loader.RefreshAccessories);
        // UpdateCurrentLevel runs after the selection has changed, so the labels show the new
        // level.
        Button("NextLevel", manager.levelPanel, proxy.SelectNextLevel, levelUI.UpdateCurrentLevel);
        Button("PreviousLevel", manager.levelPanel, proxy.SelectPreviousLevel, levelUI.UpdateCurrentLevel);
    }

    static void BuildLevel01()
    {
        CoffeeGUI coffeeGUI = Make("HUD", null, typeof(CoffeeGUI)).GetComponent<CoffeeGUI>();
        coffeeGUI.gameObject.tag = "HUD";
        coffeeGUI.m_ProgressBarEmpty = Blank("BarEmpty");
        coffeeGUI.progressBarFull = Blank("BarFull");
        coffeeGUI.m_Mug = Blank("Mug");
        coffeeGUI.m_Respawn = Blank("Respawn");
        Make("Mouth", null, typeof(Collider), typeof(DrinkCoffee)).tag = "Mouth";

        // One canvas carries the fade, the level labels and the boost bar; CameraManager gets it
        // as m_Canvas.
        GameObject canvas = Ui("Canvas", null, typeof(UIFade), typeof(LevelUI), typeof(BoostMonitor));
        UIFade fade = canvas.GetComponent<UIFade>();
        fade.fadeIn = Ui("Fade", canvas, typeof(Image));
        // Opaque black, so the level starts covered.
        fade.fadeIn.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        fade.delay = 1;
        fade.lockController = true;
        LevelUI levelUI = canvas.GetComponent<LevelUI>();
        levelUI.levelNumber = Label("LevelNumber", canvas);
        levelUI.levelName = Label("LevelName", canvas);
        BoostMonitor boost = canvas.GetComponent<BoostMonitor>();
        boost.barPanel = Ui("BoostBar", canvas);
        boost.emptyBar = Ui("EmptyBar", boost.barPanel, typeof(Image)).GetComponent<Image>();
        boost.fullBar = Ui("FullBar", boost.barPanel, typeof(Image)).GetComponent<Image>();

        // The end-of-level screen has its own MenuManager, whose StartPlaying its Next button
        // calls.
        GameObject endLevel = Ui("EndLevelHUD", canvas, typeof(EndLevelUI), typeof(MenuManager));
        endLevel.tag = "EndLevelHUD";
        EndLevelUI endLevelUI = endLevel.GetComponent<EndLevelUI>();
        endLevelUI.timeUnits = Label("TimeUnits", endLevel);
        endLevelUI.timePoints = Label("TimePoints", endLevel);
        endLevelUI.coffeeUnits = Label("CoffeeUnits", endLevel);
        endLevelUI.coffeePoints = Label("CoffeePoints", endLevel);
        endLevelUI.totalPoints = Label("TotalPoints", endLevel);
        endLevelUI.flavorMessage = Label("FlavorMessage", endLevel);
        Button("Next", endLevel, endLevel.GetComponent<MenuManager>().StartPlaying).AddComponent<SelectOnStart>();

        GameObject cameras = Make("CameraManager", null, typeof(CameraManager));
        cameras.tag = "CameraManager";
        CameraManager cameraManager = cameras.GetComponent<CameraManager>();
        cameraManager.m_SpawnPoint = Make("SpawnPoint", null);
        // The prefab's own active flag is set; only its Prefabs holder is inactive, so a copy made
        // at the root by this host's Instantiate comes out active.
        cameraManager.m_PlayerPrefab = s_Player;
        cameraManager.m_ActiveCamera = Make("MainCamera", null, typeof(Camera));
        cameraManager.m_Canvas = canvas;
        // Starts hidden; its MainMenu and Quit buttons cannot be clicked until it is shown.
        cameraManager.m_EscapeMenu = Inactive(Ui("EscapeMenu", canvas));
        Button("MainMenu", cameraManager.m_EscapeMenu, cameraManager.MainMenu);
        Button("Quit", cameraManager.m_EscapeMenu, cameraManager.QuitGame);

        foreach (string trigger in new[] { "StartTrigger", "FinalTrigger" })
        {
            GameObject area = Make(trigger, null, typeof(Renderer), typeof(Collider), typeof(CameraTrigger));
            CameraTrigger cameraTrigger = area.GetComponent<CameraTrigger>();
            // The camera is made while the area is still at the origin, so it keeps a zero local
            // offset and moves with the area; the names become StartCamera and FinalCamera.
            cameraTrigger.m_MyCamera = Make(trigger.Replace("Trigger", "Camera"), area, typeof(Camera));
            cameraTrigger.m_IsFinalCam = trigger == "FinalTrigger";
            area.transform.position = new Vector3(0, 0, cameraTrigger.m_IsFinalCam ? 30 : 0);
        }

        GameObject turnstile = Make("Turnstile", null, typeof(Rigidbody), typeof(Turnstile));
        // Scripts may look the turnstile up by this tag, so the spelling is kept as it stands.
        turnstile.tag = "TurnStyle";
        turnstile.transform.position = new Vector3(0, 0, 12);
        turnstile.GetComponent<Turnstile>().m_IsLocked = true;
        // The sensor sits just in front of the turnstile at z 12.
        TurnstileSensor sensor = Make("TurnstileSensor", null, typeof(Collider), typeof(TurnstileSensor)).GetComponent<TurnstileSensor>();
        sensor.transform.position = new Vector3(1, 1, 11);
        Make("SensorLight", sensor.gameObject, typeof(Light));
        sensor.m_SensorColor = new Color(0, 1, 0);
        sensor.m_ConfirmSound = new AudioClip { name = "Confirm" };
        sensor.m_UnlockTimer = 10;

        GameObject pulse = Make("PulseLight", null, typeof(Light), typeof(DimLights));
        pulse.GetComponent<DimLights>().pulse = pulse.GetComponent<Light>();
        for (int i = 1; i <= 3; i++)
        {
            // Three ceiling lights that share the Lights tag.
            Make("CeilingLight" + i, null, typeof(Light)).tag = "Lights";
        }
    }
}
