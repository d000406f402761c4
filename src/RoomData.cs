/// <summary>
/// A room of the house in the configuration: whether it is open, and the staff figure living in it.
/// </summary>
public class RoomData {
    public bool unlocked;
    public string characterSkin;
}
