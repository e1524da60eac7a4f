/// <summary>
/// Reference to an item by its ID, as kept in a Backpack.
/// </summary>
public class IORef
{
    public int id;

    public IORef(int id) {
        this.id = id;
    }
}
