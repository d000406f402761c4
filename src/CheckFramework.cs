using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckFramework : MonoBehaviour {
	/// <summary>
	/// Starting any scene without 01_Init loaded replaces everything with 01_Init, so the game
	/// always starts from it.
	/// </summary>
	void Awake() {
		bool flag = false;
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			Scene sceneAt = SceneManager.GetSceneAt(i);
			if (sceneAt.name == "01_Init") {
				flag = true;
				break;
			}
		}
		if (!flag) {
			SceneManager.LoadScene("01_Init", LoadSceneMode.Single);
			return;
		}
	}
}
