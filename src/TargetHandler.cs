/// <summary>
/// An object that can be looked at. The headset's gaze pointer calls these on the object looked at.
/// </summary>
public interface TargetHandler
{
    void ClickTargetObject();

    void EnterTargetObject();

    void ExitTargetObject();

    void HoverTargetObject();
}
