/*
 * On Awake, looks for a loaded scene named 01_Init and, if none is found, loads it alone, which
 * unloads every other open scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckFramework : MonoBehaviour {
	void Awake() {
		bool initLoaded = false;
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			Scene scene = SceneManager.GetSceneAt(i);
			if (scene.name == "01_Init") {
				initLoaded = true;
				break;
			}
		}
		if (!initLoaded) {
			SceneManager.LoadScene("01_Init", LoadSceneMode.Single);
			return;
		}
	}
}
