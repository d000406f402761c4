// The player's hands for the host: finds what is on screen and taps, holds and swipes it through
// the engine stand-in's input.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player {

    /// <summary>
    /// The first object of that name in any loaded scene, active or not.
    /// </summary>
    public static GameObject Find(string name) {
        for (int i = 0; i < SceneManager.sceneCount; i++) {
            foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects()) {
                GameObject found = Find(root.transform, name);
                if (found != null) {
                    return found;
                }
            }
        }
        return null;
    }

    private static GameObject Find(Transform transform, string name) {
        if (transform.name == name) {
            return transform.gameObject;
        }
        foreach (Transform child in transform) {
            GameObject found = Find(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }

    public static T Find<T>(string name) where T : Component {
        return Find(name).GetComponent<T>();
    }

    public static bool IsLoaded(string sceneName) {
        for (int i = 0; i < SceneManager.sceneCount; i++) {
            if (SceneManager.GetSceneAt(i).name == sceneName) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Presses a button the way its click would; a button that is not on screen can't be pressed.
    /// </summary>
    public static void Press(string buttonName) {
        UnityEngine.UI.Button button = Find<UnityEngine.UI.Button>(buttonName);
        if (!button.gameObject.activeInHierarchy) {
            Debug.Log("[Player] " + buttonName + " is not on screen: nothing to press");
            return;
        }
        Debug.Log("[Player] Press " + buttonName);
        button.onClick.Invoke();
        Engine.Tick();
    }

    /// <summary>
    /// Touches the screen over a world point and lets go.
    /// </summary>
    public static void Tap(Vector3 world) {
        Hold(world);
        Release();
    }

    public static void Tap(string objectName) {
        Debug.Log("[Player] Tap " + objectName);
        Tap(Find(objectName).transform.position);
    }

    public static void Hold(Vector3 world) {
        Input.BeginTouch(0, Scenes.ScreenPoint(world));
        Engine.Tick();
    }

    public static void Release() {
        Input.EndTouch(0);
        Engine.Tick();
        Engine.Tick();
    }

    /// <summary>
    /// A finger drawn across the screen by a screen delta.
    /// </summary>
    public static void Swipe(Vector3 world, Vector2 screenDelta) {
        Vector2 start = Scenes.ScreenPoint(world);
        Input.BeginTouch(0, start);
        Engine.Tick();
        Input.MoveTouch(0, start + screenDelta);
        Engine.Tick();
        Release();
    }

    /// <summary>
    /// Lets the game run until the condition holds, at most that long; says whether it held.
    /// </summary>
    public static bool WaitFor(System.Func<bool> condition, float seconds) {
        for (float waited = 0f; waited < seconds; waited += Engine.FixedStep) {
            if (condition()) {
                return true;
            }
            Engine.Tick();
        }
        return condition();
    }

    public static void Back() {
        Input.PressKey(KeyCode.Escape);
        Engine.Tick();
    }
}
