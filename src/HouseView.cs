using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The house scene: the boss with his phone, and the way out to a mission scene.
/// </summary>
public class HouseView : strange.extensions.mediation.impl.View {

    public event Action onBossTouched = () => {
    };

    public BossCharacterController boss;
    public float phoneRingDelay = 3f;
    public float followDuration = 2f;

    // Where the boss jumps into the boat when he follows it.
    public CharacterMovementPosition boatJumpOffPosition;
    public CharacterMovementPosition boatJumpToPosition;
    public GameObject boatContainer;

    // event connected in the boss's touch trigger
    public void OnBossTouched() {
        onBossTouched();
    }

    public void SwitchToScene(string sceneId) {
        SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(gameObject.scene.name);
    }
}
