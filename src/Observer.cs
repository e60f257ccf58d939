/// <summary>
/// Receives the short messages, such as CameraController.NOD, that an Observable sends.
/// </summary>
public interface Observer
{
    void Notify(short message);
}
