/*
 * A target that loads targetScene on a nod. It becomes enabled when the scene's unlock threshold
 * is met, either at its first Update or on TURN_CONFIRMATION_TARGET from PlayerProgress, and then
 * gains an EventTrigger. Update tracks its audio: once playback has been seen, a nod during
 * playback or within confirmationTimeout seconds after it confirms. Confirming plays a sound and
 * loads the scene after a 3 s coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;

public class TargetConfirmationObject : TargetObject
{
    private AudioClip confirmedSound;
    private bool acceptingConfirmation = false;

    private float questionAskedTime = -1;
    protected float confirmationTimeout = 6.0f;
    private float loadNewSceneDeley = 3.0f;

    private bool onInited = false;

    public string targetScene;

    /// <summary>
    /// If set before Start, the trigger is added there and Update keeps the target enabled from the
    /// first frame.
    /// </summary>
    public bool eventTriggerAdded = false;

    private bool alreadyConfirmed = false;

    public void Start()

    {
        base.Start();
        // Registers with PlayerProgress as well as the camera, so it hears both gestures and the
        // unlock message.
        cameraController.playerProgress.AddObserver(this);
        confirmedSound = (AudioClip) Resources.Load("Sounds/confirmed", typeof(AudioClip));
        if (eventTriggerAdded)
        {
            gameObject.AddComponent<EventTrigger>();
        }
    }

    public void OnDestroy()
    {
        // The progress outlives the scene, so a destroyed portal leaves its observers.
        PlayerProgress.GetPlayerProgress().RemoveObserver(this);
    }

    private void AddEventTrigger()
    {
        gameObject.AddComponent<EventTrigger>();
        eventTriggerAdded = true;
    }

    protected virtual void PlayHint() { }

    public void Update()
    {
        if (!onInited)
        {
            // Uses the at-least test, so returning to a scene already unlocked enables the portal
            // at once.
            on = cameraController.playerProgress.LimitForUnlockingNewLevelReached(false);
            onInited = true;
        }
        if (eventTriggerAdded) {
            on = true;
        }

        if (on && !eventTriggerAdded) {
            AddEventTrigger();
        }

        // The branches form a state machine over acceptingConfirmation, whether audio is playing
        // and questionAskedTime.
        if (!acceptingConfirmation && !audioSource.isPlaying)
        {
            return;
        }
        else if (!acceptingConfirmation && audioSource.isPlaying)
        { // Lecture just started playing
            acceptingConfirmation = true;
            return;
        }
        else if (acceptingConfirmation && audioSource.isPlaying)
        { // Do nothing
            return;
        }
        else if (acceptingConfirmation && !audioSource.isPlaying && questionAskedTime < 0)
        { // Just played the menu fragment
            questionAskedTime = Time.time;
            PlayHint();
        }
        else if (questionAskedTime + confirmationTimeout < Time.time)
        { // No confirmation given, timeout
            acceptingConfirmation = false;
            questionAskedTime = -1;
        }
        else
        { // Waiting for confirmation
        }
    }

    public override void Notify(short message)
    {
        // A nod always stops the audio, but it confirms only once, and only after Update has seen
        // the audio play.
        if (message == CameraController.NOD && !alreadyConfirmed)
        {
            audioSource.Stop();
            if (acceptingConfirmation)
            {
                AudioSource.PlayClipAtPoint(confirmedSound, cameraController.transform.position);
                LoadSceneAfterDeley(targetScene);
                alreadyConfirmed = true;
            }
        }
        if (message == CameraController.TURN_CONFIRMATION_TARGET)
        {
            on = true;
        }
    }

    private void LoadSceneAfterDeley(string sceneName)
    {
        StartCoroutine(_LoadSceneAfterDelay(sceneName));
    }
    private IEnumerator _LoadSceneAfterDelay(string sceneName)
    {
        yield return new WaitForSeconds(loadNewSceneDeley);
        SceneManager.LoadScene(sceneName);
    }
}
