using strange.extensions.mediation.impl;
using UnityEngine.UI;

/// <summary>
/// A button that only reports a city pack buy on the view's own dispatcher.
/// </summary>
public class FakeBuyButtonView : EventView {

    public const string BUY_CITY_PACK = "BUY_CITY_PACK";

    public Button button;

    public void Init() {
        button.onClick.AddListener(() => dispatcher.Dispatch(BUY_CITY_PACK));
    }
}
