/// <summary>
/// Screen identifiers carried in UI_SCREENS_SHOW lists; ParentArea is the only one.
/// </summary>
public enum UIScreenId {
    ParentArea
}
