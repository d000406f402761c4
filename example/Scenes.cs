// The host's part of the engine: builds each scene's objects in code when the stand-in loads that
// scene, the way the scene files would (the scene files are not part of this source).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes {
    private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> {
        { "01_Init", BuildInit },
        { "02_FoxIntro", BuildFoxIntro },
        { "03_GameIntro", BuildGameIntro },
        { "04_Home", BuildHome },
        { "Tutorial_House", BuildEmpty },
        { "08_Settings", BuildEmpty },
        { "09_Credits", BuildCredits },
        { "05_House", BuildHouse },
        { "Mission_Truck_City", BuildTruckMission },
        { "Mission_Heli_Countryside", BuildHeliMission },
        { "Debug", BuildDebug },
    };

    private static bool installed;

    /// <summary>
    /// Joins the builders to the engine's scene loading; call once before loading a scene.
    /// </summary>
    public static void Install() {
        if (!installed) {
            installed = true;
            SceneManager.sceneLoaded += (scene, mode) => {
                Debug.Log("[Host] Scene loaded: " + scene.name);
                builders[scene.name]();
            };
        }
        Screen.width = 1920;
        Screen.height = 1080;
        Resources.Register("Prefabs/CollectionItem", CollectionItemPrefab());
    }

    /// <summary>
    /// Starts the game the way the player's device does: from 01_Init.
    /// </summary>
    public static void Boot() {
        Install();
        SceneManager.LoadScene("01_Init", LoadSceneMode.Single);
    }

    private static void BuildEmpty() {
        Framework();
    }

    // region: building blocks

    /// <summary>
    /// Every scene but 01_Init carries CheckFramework, which sends a lone scene to 01_Init.
    /// </summary>
    public static GameObject Framework() {
        return Obj("CheckFramework").With<CheckFramework>().gameObject;
    }

    /// <summary>
    /// A new object; where colliders overlap, the one a tap should reach has the smaller z.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) {
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// An object that stays inactive while it is built, so its components wake up wired.
    /// </summary>
    public static GameObject Inactive(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) {
        GameObject go = Obj(name, parent, x, y, z);
        go.SetActive(false);
        return go;
    }

    public static T With<T>(this GameObject go) where T : Component {
        return go.AddComponent<T>();
    }

    public static T With<T>(this GameObject go, Action<T> setup) where T : Component {
        T component = go.AddComponent<T>();
        setup(component);
        return component;
    }

    public static Button NewButton(string name, GameObject parent, UnityAction onClick) {
        Button button = Obj(name, parent).With<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A tappable area: a 2D box collider and a TouchTrigger calling onTouch.
    /// </summary>
    public static TouchTrigger Touchable(string name, GameObject parent, float x, float y, float width, float height, UnityAction onTouch, UnityAction onRelease = null) {
        GameObject go = Inactive(name, parent, x, y);
        go.With<BoxCollider2D>(box => box.size = new Vector2(width, height));
        TouchTrigger trigger = go.With<TouchTrigger>(t => {
            t.onTouchEvent = new UnityEvent();
            t.onTouchReleasedEvent = new UnityEvent();
        });
        trigger.onTouchEvent.AddListener(onTouch);
        if (onRelease != null) {
            trigger.onTouchReleasedEvent.AddListener(onRelease);
        }
        go.SetActive(true);
        return trigger;
    }

    public static Spine.Unity.SkeletonDataAsset Skeleton(string name) {
        return new Spine.Unity.SkeletonDataAsset { skeletonJSON = Resources.Load<TextAsset>("Spine/" + name) };
    }

    public static Camera MainCamera(GameObject parent, float size) {
        Camera camera = Obj("Main Camera", parent).With<Camera>();
        camera.orthographicSize = size;
        return camera;
    }

    /// <summary>
    /// The screen point of a world point for the main camera (the walk taps there).
    /// </summary>
    public static Vector2 ScreenPoint(Vector3 world) {
        Camera camera = Camera.main;
        float height = camera.orthographicSize * 2f;
        float width = height * Screen.width / Screen.height;
        Vector3 local = world - camera.transform.position;
        return new Vector2((local.x / width + 0.5f) * Screen.width, (local.y / height + 0.5f) * Screen.height);
    }
}
