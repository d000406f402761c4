using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screens shown over the current scene, each under its UIScreenId.
/// </summary>
public class UIScreensView : strange.extensions.mediation.impl.View {

    [Serializable]
    public class Screen {
        public UIScreenId id;
        public GameObject screen;
    }

    public List<Screen> screens;

    public void Show(List<UIScreenId> ids) {
        foreach (Screen entry in screens) {
            if (ids.Contains(entry.id)) {
                entry.screen.SetActive(true);
            }
        }
    }
}
