/// <summary>
/// The hidden object found last.
/// </summary>
public class HiddenObjects {
    public class Item {
        public string id;
        public string roomId;
    }

    public Item currentItem;
}
