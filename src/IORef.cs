/// <summary>
/// An item held by reference to its IO id.
/// </summary>
public class IORef
{
    public int id;

    public IORef(int id) {
        this.id = id;
    }
}
