// Stand-in for the Unity engine's UI components (data only, no layout or rendering).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    public class Image : Graphic {
    }

    public class Button : MonoBehaviour {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        // The host clicks a button with button.onClick.Invoke().
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour {
        public bool isOn { get; set; }
    }
}
