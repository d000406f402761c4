using System;

/// <summary>
/// A hidden object in the house; its TouchTrigger calls OnTouched.
/// </summary>
public class HiddenObjectView : strange.extensions.mediation.impl.View {

    public event Action<string> onFound = (string a) => {
    };

    public string itemId;

    // event connected in touch trigger
    public void OnTouched() {
        onFound(itemId);
    }
}
