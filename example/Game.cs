// The start: does Unity's part for the game's scripts. It builds the scenes in code, runs the frames
// and takes the player's actions as typed lines.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Printed for an empty line or an unknown first word. A known action that fails prints only
    /// its exception's message, from Main.
    /// </summary>
    const string Usage = "actions: wait S | mouse X Y | mouse up | touch X Y DX DY | touch up | tap NAME | press NAME | toggle | camera ANGLE MIRRORED | move NAME X Y Z | show [NAME]";

    /// <summary>
    /// Each input line is one action. A failing line only prints its exception's message, so a bad
    /// name or number leaves the session running until input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Contains("--mobile"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>Registers the scenes and loads the intro, as the engine does at start.</summary>
    public static void Start(bool mobile)
    {
        // The platform flag and the 720 x 1280 screen are set before the intro is built, so
        // scripts read them from their first Awake on.
        Application.isMobilePlatform = mobile;
        Screen.width = 720;
        Screen.height = 1280;
        // LoadScene throws for any name missing here, so every scene a script switches to must be
        // registered before the first Load.
        SceneManager.scenes["intro"] = BuildIntro;
        SceneManager.scenes["TEST"] = BuildTest;
        Engine.Load("intro");
    }

    public static void Wait(float seconds)
    {
        // Runs seconds / 0.02 whole frames, rounded to the nearest: Wait(3) runs 150 frames and
        // Wait(0.5f) runs 25. Anything under 0.01 s runs no frame at all.
        for (int i = 0; i < Math.Round(seconds / Engine.deltaTime); i++) Engine.Frame();
    }

    /// <summary>Carries out one of the player's actions, then the frame that it takes.</summary>
    public static void Do(string line)
    {
        // RemoveEmptyEntries drops runs of spaces. An empty line leaves no words, so
        // FirstOrDefault gives null and falls through to the usage text.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture keeps the decimal point fixed. A missing word throws
        // IndexOutOfRangeException, which Main prints.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Every word after the action, rejoined by single spaces, so names that contain a space,
        // such as Main Camera, can be typed.
        var name = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Returns at once because Wait has already run its frames; wait 0 runs none.
                Wait(Number(1));
                return;
            case "mouse":
                // Any second word other than up presses the button at X Y. mouse up releases it
                // but keeps the last position.
                Input.mouseButton = words[1] != "up";
                if (Input.mouseButton) Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                break;
            case "touch":
                Input.touchCount = words[1] == "up" ? 0 : 1;
                // One moving touch whose delta covers a single frame. touch up only zeroes the
                // count and leaves this struct in place.
                if (Input.touchCount == 1) Input.touch = new Touch { phase = TouchPhase.Moved, position = new Vector2(Number(1), Number(2)), deltaPosition = new Vector2(Number(3), Number(4)), deltaTime = Engine.deltaTime };
                break;
            case "tap":
                // GetMethod without binding flags finds only public methods, so a script whose
                // OnMouseDown is private gets no tap.
                foreach (var script in Live(name).GetComponents<MonoBehaviour>()) script.GetType().GetMethod("OnMouseDown")?.Invoke(script, null);
                break;
            case "press":
                // Only TEST builds an OrientationChanger. In the intro, Find gives null and
                // GetComponent throws, which Main reports.
                var changer = GameObject.Find("OrientationChanger").GetComponent<OrientationChanger>();
                var button = Live(name);
                if (button.name == "txt_map_find")
                {
                    // Deactivated before the portrait switch, so Live can no longer find it.
                    button.SetActive(false);
                    changer.ChangeOriToPortrait();
                }
                else if (button.name == "btn_map") changer.ChangeOriToLandscape();
                else if (button.name == "btn_throw") changer.physicsTest.Throw();
                else throw new ArgumentException(button.name + " is no button");
                break;
            case "toggle":
                // Flips the current scene's soundBtn Toggle; scripts see the change in the frame
                // run at the end of Do.
                var toggle = Live("soundBtn").GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "camera":
                // These are static, so every WebCamTexture reports this rotation and mirroring
                // from now on, through videoRotationAngle and videoVerticallyMirrored.
                WebCamTexture.deviceRotation = int.Parse(words[1]);
                WebCamTexture.deviceMirrored = bool.Parse(words[2]);
                break;
            case "move":
                // The last three words are the world position and the words between are the name.
                // For move Main Camera 0 1 2, the words are indexed 0 to 5: the range 1..^3 takes
                // Main Camera, and Number reads words 3, 4 and 5.
                Live(string.Join(" ", words[1..^3])).transform.position = new Vector3(Number(words.Length - 3), Number(words.Length - 2), Number(words.Length - 1));
                break;
            case "show":
                // Show returns without running a frame, so inspecting never moves the game on.
                // Bare show walks every live root.
                if (words.Length > 1) Show(Live(name));
                else foreach (var root in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root.transform, "");
                return;
            default:
                Console.WriteLine(Usage);
                return;
        }
        // Each input action ends with one frame, so the scripts' Update sees the new input at
        // once.
        Engine.Frame();
    }

    /// <summary>
    /// Find matches only objects active in the hierarchy, taking the first in creation order; an
    /// inactive or destroyed object throws.
    /// </summary>
    static GameObject Live(string name) => GameObject.Find(name) ?? throw new ArgumentException("no live object named " + name);

    /// <summary>
    /// Prints one line per object, recursing only into children active in the hierarchy, two spaces
    /// deeper per level.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        Console.WriteLine(indent + t.name + " active=" + t.gameObject.activeSelf + " " + t.position + " " + t.tag);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeInHierarchy) Show(child, indent + "  ");
        }
    }

    /// <summary>
    /// Lists each component with its public and [SerializeField] fields, then its public properties
    /// other than those declared by Component and Object. A collection prints its count, then one
    /// line per item.
    /// </summary>
    static void Show(GameObject g)
    {
        Show(g.transform, "");
        foreach (var c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            var type = c.GetType();
            var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
            var properties = type.GetProperties().Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object));
            var members = fields.Select(f => (f.Name, f.GetValue(c))).Concat(properties.Select(p => (p.Name, p.GetValue(c))));
            foreach (var (name, value) in members)
            {
                Console.WriteLine("    " + name + ": " + (value is ICollection list ? list.Count + " items" : value));
                if (value is ICollection items) foreach (var item in items) Console.WriteLine("      " + item);
            }
        }
    }

    /// <summary>
    /// Components are attached before parenting. While a scene builds no Awake runs, so callers can
    /// wire fields before the scripts wake.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.SetParent(parent);
        // SetParent keeps the world position, so localPosition is zeroed afterwards to put the
        // object on its parent's position.
        g.transform.localPosition = Vector3.zero;
        g.SetActive(active);
        return g;
    }

    static void SoundToggle(Transform parent)
    {
        // The same toggle object exists in both scenes: as a root in the intro and under the
        // canvas in TEST.
        Make("soundBtn", parent, true, typeof(Toggle), typeof(soundBtn));
    }

    static void BuildIntro()
    {
        var intro = Make("firstLoo", null, true, typeof(firstLoo), typeof(AudioSource));
        // Play here only marks the source as started if it is enabled at that moment.
        intro.GetComponent<AudioSource>().Play();
        foreach (var part in new[] { "loGo", "a", "b", "c", "d", "e", "f" })
        {
            // Fills firstLoo's public fields of these names with inactive children, by reflection.
            // GetField gives null for a missing or non-public field, and SetValue then throws.
            typeof(firstLoo).GetField(part).SetValue(intro.GetComponent<firstLoo>(), Make(part, intro.transform, false));
        }
        SoundToggle(null);
    }

    /// <summary>
    /// The map and the camera view. One unit at the ball's depth is 40 px on the screen, and the ball rests at
    /// the screen's centre.
    /// </summary>
    static void BuildTest()
    {
        var camera = Make("Main Camera", null, true, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        // The camera stands 27.7128 units in front of the ball's depth of 5.5, on the ball's x and
        // y. tan 30° × 27.7128 = 16 units over the 640 px half-height, which is 0.025 units per
        // px.
        camera.transform.position = new Vector3(0, -3, 5.5f - 27.7128f);
        camera.GetComponent<AudioSource>().Play();

        var canvas = Make("Canvas_ui", null).transform;
        Make("txt_map_find", Make("txt", canvas).transform, false);
        // Aggregate makes each name the parent of the next, from p_Pack down to Inventory, and the
        // Inventory component goes on the last one.
        new[] { "p_Pack", "CATPack", "Panel", "Inventory" }.Aggregate(canvas, (parent, name) => Make(name, parent).transform).gameObject.AddComponent<Inventory>();
        var getcha = Make("txt_getcha", canvas, false);
        SoundToggle(canvas);

        var avatar = Make("Avatar", null).transform;
        avatar.position = new Vector3(0, 0, 100);
        Make("spawnCatbox", null, true, typeof(spawnCatbox)).transform.position = avatar.position;
        Make("mapSetting", null, true, typeof(mapSetting));
        foreach (var name in new[] { "Container -338.3262 0 -279.2191", "Container -360.6772 0 -383.0167", "Container -39.14177 0 -299.906" })
        {
            // Each container's position is held in its name: the words after Container, parsed
            // with invariant culture.
            var at = name.Split(' ').Skip(1).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            var container = Make(name, null).transform;
            container.position = new Vector3(at[0], at[1], at[2]);
            Make("school", container, true, typeof(BoxCollider));
        }

        var changer = Make("OrientationChanger", null, true, typeof(OrientationChanger)).GetComponent<OrientationChanger>();
        changer.fakeMap = Make("FakeMap", null).transform;
        changer.placeHolderLandscape = Make("Landscape", changer.transform).transform;
        // Portrait starts inactive, so the feed, ball and buttons under it stay asleep and
        // unfindable until it is shown.
        var portrait = changer.placeHolderPortrait = Make("Portrait", changer.transform, false).transform;
        // Listing RectTransform replaces the plain Transform that every object starts with.
        var feed = Make("feed", portrait, true, typeof(RectTransform), typeof(RawImage), typeof(WebCamRawImage));
        changer.webCamRawImage = feed.GetComponent<WebCamRawImage>();
        changer.webCamRawImage.rawImage = feed.GetComponent<RawImage>();
        Make("btn_map", portrait);
        Make("btn_throw", portrait);
        var resetTransform = Make("resetTransform", portrait).transform;
        var ball = Make("ball", resetTransform, true, typeof(PhysicsTest), typeof(SphereCollider)).GetComponent<PhysicsTest>();
        changer.physicsTest = ball;
        ball.orientationChanger = changer;
        ball.resetTransform = resetTransform;
        ball.throwingTransform = Make("throwingTransform", portrait).transform;
        ball.txt_getcha = getcha;
        ball.resetPosition = new Vector3(0, -3, 5.5f);
        ball.force = 1000;
        ball.forceDir = new Vector3(0, 1, 0);
        ball.angVel = new Vector3(0, 0, 10);

        // The Prefabs root is inactive, so the templates under it neither wake, collide nor turn
        // up in Find. Their own active flag stays true, which their copies keep.
        var prefabs = Make("Prefabs", null, false).transform;
        string[] kinds = { "rr", "bb", "yy" };
        foreach (var kind in kinds)
        {
            var monster = Make(kind, prefabs, true, typeof(MeshRenderer), typeof(BoxCollider));
            monster.tag = "Monster";
            // Sets the PhysicsTest field rr_monsterPrefab, bb_monsterPrefab or yy_monsterPrefab to
            // the matching template; the field must be public.
            typeof(PhysicsTest).GetField(kind + "_monsterPrefab").SetValue(ball, monster);
        }
        var box = Make("catBox", prefabs, true, typeof(catBox), typeof(Item), typeof(AudioSource), typeof(MeshRenderer), typeof(BoxCollider));
        box.GetComponent<Item>().spriteNeutral = new Sprite { name = "rr" };
        // Resources.Load("Cats/catBox") returns this template.
        Resources.assets["Cats/catBox"] = box;
        for (int i = 0; i < kinds.Length; i++)
        {
            // Copies have no parent, so unlike the template they are live. They sit at x -20, 0
            // and 20, 20 units past the Avatar in z; for example, box_rr is at (-20, 0, 120).
            var copy = UnityEngine.Object.Instantiate(box, avatar.position + new Vector3(20 * i - 20, 0, 20), Quaternion.identity);
            copy.name = "box_" + kinds[i];
            copy.GetComponent<Item>().spriteNeutral = new Sprite { name = kinds[i] };
            // Set while the scene builds, before the copy's Awake or Start runs.
            copy.GetComponent<catBox>().aliveTime = 3600;
        }
    }
}
