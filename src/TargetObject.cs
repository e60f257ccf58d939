/*
 * Base for gaze targets. Start finds the object's AudioSource and the CameraController on the main
 * camera and registers as its observer. A click plays the audio only when the target is enabled
 * and no target is playing. Subclasses decide how gestures are handled in Notify.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public abstract class TargetObject : MonoBehaviour, TargetHandler, Observer
{
    protected AudioSource audioSource;
    public CameraController cameraController;

    public abstract void Notify(short message);

    protected bool playInterrupted = true;
    protected bool on = true;

    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
		cameraController = Camera.main.GetComponent<CameraController>();
		cameraController.AddObserver(this);
    }

    public virtual void HoverTargetObject()
    {
    }

    public virtual void ExitTargetObject()
    {
    }

    public virtual void ClickTargetObject()
    {
        // Both checks must pass; a click while any target is playing is ignored.
        if (on && !cameraController.IsAnyonePlaying())
        {
            // The SHAKE broadcast also reaches this object and marks it interrupted, so clearing
            // playInterrupted must come after it.
            cameraController.InterruptAllLectures();
            audioSource.Play();
            playInterrupted = false;
        }
    }

    public bool IsAudioPlaying() {
        return audioSource.isPlaying;
    }

    public void EnterTargetObject()
    {
    }
}
