/// <summary>
/// Event keys; UI_SCREENS_SHOW is dispatched carrying a list of UIScreenId values.
/// </summary>
public enum UIEventId {
    UI_SCREENS_SHOW
}
