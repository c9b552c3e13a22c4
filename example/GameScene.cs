// The game's scene, built in code as Unity would load it: blank objects (no art), every field the scripts read wired.
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>
    /// Read by the host and the tests; the sound sources are the ones handed to the scripts, so
    /// their play counts track each script's plays.
    /// </summary>
    public GameObject Hero, Camera, RepairManager, HitEffect;
    public Text Prompt;
    public Image Style;
    public AudioSource Shing, Jump, LetsGo, Coup, Allright;

    /// <summary>
    /// Every field is wired before the closing Engine.Load, since the engine sends Awake and
    /// OnEnable only there.
    /// </summary>
    public GameScene()
    {
        // The second argument is the tag that FindGameObjectWithTag matches.
        GameObject gameController = new GameObject("GameController", "GameController");
        GameObject ui = new GameObject("UIManager");
        Camera = new GameObject("Main Camera", "MainCamera");
        Hero = new GameObject("Hero", "Player");
        GameObject spawner = new GameObject("Spawner", "Spawner");
        RepairManager = new GameObject("RepairManager");
        HitEffect = new GameObject("HitEffect");
        GameObject prompt = new GameObject("Prompt");
        GameObject style = new GameObject("Style");
        // The two tagged markers are kept in no field, so only a tag lookup reaches them.
        Transform cameraStart = Mark("CameraStart", "Untagged", 0, 5, -20), cameraEnd = Mark("CameraEnd", "Untagged", 0, 2, -10);
        Transform heroStart = Mark("HeroStart", "Untagged", -10, 0, 0), heroEnd = Mark("HeroEnd", "Untagged", -2, 0, 0);
        Transform objectStart = Mark("ObjectStart", "ObjectStartPoint", 10, 0, 0), objectTarget = Mark("ObjectTarget", "ObjectTargetPoint", 0, 0, 0);
        spawner.transform.position = new Vector3(10, 10, 0);
        // Camera and hero begin on their start markers, (0, 5, -20) and (-10, 0, 0).
        Camera.transform.position = cameraStart.position;
        Hero.transform.position = heroStart.position;

        Prompt = prompt.AddComponent<Text>();
        Style = style.AddComponent<Image>();
        // Both start hidden; the tests expect the image shown about 2 s in.
        Style.enabled = false;
        HitEffect.AddComponent<MeshRenderer>().enabled = false;

        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.Style = Style;
        uiManager.Shing = Shing = Sound("Shing");

        MoveCamera moveCamera = Camera.AddComponent<MoveCamera>();
        moveCamera.startMarker = cameraStart;
        moveCamera.endMarker = cameraEnd;
        moveCamera.speed = 5;
        Camera.AddComponent<CameraShake>().endMarker = cameraEnd;

        MovePlayer movePlayer = Hero.AddComponent<MovePlayer>();
        movePlayer.Input = Prompt;
        movePlayer.startMarker = heroStart;
        movePlayer.endMarker = heroEnd;
        movePlayer.speed = 4;
        movePlayer.RepairManager = RepairManager;
        movePlayer.Jump = Jump = Sound("Jump");
        movePlayer.LetsGo = LetsGo = Sound("LetsGo");

        Repair repair = RepairManager.AddComponent<Repair>();
        repair.HitEffect = HitEffect;
        repair.Coup = Coup = Sound("Coup");
        repair.Allright = Allright = Sound("Allright");

        // This prefab never goes to Load, so tag lookups miss it and its scripts never run; Load
        // gets a separate item from a second call.
        spawner.AddComponent<ObjectSpawner>().Object = Item();

        EntireGameManager manager = gameController.AddComponent<EntireGameManager>();
        manager.Player = Hero;
        manager.UIManager = ui;
        manager.Camera = Camera;
        manager.RepairManager = RepairManager;

        // Root order sets the order of Awake calls and which object a tag lookup returns first.
        Engine.Load(gameController, ui, Camera, Hero, spawner, RepairManager, HitEffect, prompt, style,
            cameraStart.gameObject, cameraEnd.gameObject, heroStart.gameObject, heroEnd.gameObject,
            objectStart.gameObject, objectTarget.gameObject, Shing.gameObject, Jump.gameObject, LetsGo.gameObject,
            Coup.gameObject, Allright.gameObject, Item());
    }

    // The item, as the prefab and as the copy that stands in the scene at load: off until the timeline
    // turns it on, with two parts to hammer into two slots.
    static GameObject Item()
    {
        GameObject item = new GameObject("Item", "Object");
        MoveObjects moveObjects = item.AddComponent<MoveObjects>();
        moveObjects.speed = 5;
        // While disabled, Step neither starts nor updates it, and Awake at load is not followed by
        // OnEnable until something enables it.
        moveObjects.enabled = false;
        for (int i = 0; i < 2; i++)
        {
            // Children follow the item; with the item at (10, 0, 0), Slot1 sits at (10, 1, 0) and
            // Part1 at (13, 1, 0).
            new GameObject("Slot" + i, "Slot", item.transform).transform.localPosition = new Vector3(0, i, 0);
            new GameObject("Part" + i, "Part", item.transform).transform.localPosition = new Vector3(3, i, 0);
        }
        return item;
    }

    static Transform Mark(string name, string tag, float x, float y, float z)
    {
        GameObject mark = new GameObject(name, tag);
        mark.transform.position = new Vector3(x, y, z);
        return mark.transform;
    }

    /// <summary>
    /// The host prints this object's name when the source's play count rises.
    /// </summary>
    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();
}
