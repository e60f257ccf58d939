/// <summary>
/// Keeps a list of observers and sends each of them every message.
/// </summary>
public interface Observable
{
    void AddObserver(Observer o);

    void NotifyAll(short message);
}
