/*
 * Samples the transform's local Euler angles every 0.1 s into a window of up to ten samples. It
 * turns large yaw and pitch steps into direction sequences and broadcasts NOD or SHAKE when
 * exactly one axis reverses often enough. Every observer added through AddObserver receives each
 * message from NotifyAll. IsAnyonePlaying polls the observers that are TargetObject for playing
 * audio. Start loads the shared PlayerProgress and marks the tutorial done in the "moon2" scene,
 * and quitting saves progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour, Observable
{
    private float minShakeAngle;
    private float minNodAngle;

    private List<Observer> observers = new List<Observer>();

    public const short NOD = 1;
    public const short SHAKE = 2;
    public const short TURN_CONFIRMATION_TARGET = 3;

    /// <summary>
    /// Consecutive equal actions collapse into one entry, so Count is the number of direction runs;
    /// right, right, left, right gives three entries.
    /// </summary>
    private class Pipe : List<short> {
        public const short fastLeft = 1;
        public const short fastRight = 2;
        public const short fastUp = 3;
        public const short fastDown = 4;

        public void AddIfChanged(short action) {
            if (Count == 0 || !action.Equals(this[Count-1])) {
                Add(action);
            }
        }
    }

    private List<Vector3> angles;

    private float lastAngleUpdate;

    public PlayerProgress playerProgress;

    private void Awake() {
        playerProgress = PlayerProgress.GetPlayerProgress();
    }

    // Use this for initialization
    void Start()
    {
        minShakeAngle = 10;
        minNodAngle = minShakeAngle;
        angles = new List<Vector3> { gameObject.transform.localEulerAngles };
        lastAngleUpdate = Time.time;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "moon2")
        {
            playerProgress.SetTutorialCompleted();
        }
    }

    public void OnApplicationQuit() {
        PlayerProgress.Save();
    }

    void CheckForHeadGestures() {
        // The clock advances by fixed 0.1 s steps rather than jumping to Time.time, so after a
        // long frame several calls in a row each add a sample until it catches up.
        if (lastAngleUpdate + 0.1f < Time.time) {
            lastAngleUpdate += 0.1f;
            angles.Add(gameObject.transform.localEulerAngles);
            // At most ten samples are kept, which gives nine steps covering about one second.
            if (angles.Count > 10) {
                angles.RemoveAt(0);
            }
            Pipe pipeX = new Pipe();
            Pipe pipeY = new Pipe();
            for (int i = 0; i < angles.Count - 1; ++i) {
                Vector3 before = angles[i];
                Vector3 after = angles[i+1];
                // Euler angles wrap at 360, so each move is the shortest signed difference, and
                // crossing 0 is a small move in its true direction.
                float moveY = Mathf.DeltaAngle(before.y, after.y);
                float moveX = Mathf.DeltaAngle(before.x, after.x);
                // Yaw (y) steps over 10 degrees feed pipeX and pitch (x) steps feed pipeY; smaller
                // steps are ignored and do not break a run.
                if (System.Math.Abs(moveY) > minShakeAngle) {
                    pipeX.AddIfChanged(moveY > 0 ? Pipe.fastRight : Pipe.fastLeft);
                }
                if (System.Math.Abs(moveX) > minNodAngle) {
                    pipeY.AddIfChanged(moveX < 0 ? Pipe.fastDown : Pipe.fastUp);
                }
            }
            // Four runs means at least three reversals, for example left, right, left, right.
            bool metGestureX = pipeX.Count >= 4;
            bool metGestureY = pipeY.Count >= 4;
            // A gesture fires only when one axis qualifies; when both do, nothing fires and the
            // window is kept. Clearing the window afterwards means a fresh second of movement is
            // needed before the next gesture.
            if (metGestureY != metGestureX) {
                if (metGestureX) {
                    NotifyAll(SHAKE);
                    Debug.Log("SHAKE");
                    pipeX = new Pipe();
                }
                if (metGestureY) {
                    NotifyAll(NOD);
                    Debug.Log("NOD");
                    pipeY = new Pipe();
                }
                angles = new List<Vector3>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckForHeadGestures();
    }

    /// <summary>
    /// Every TargetLectureObject stops its audio on SHAKE, so this silences all lectures.
    /// </summary>
    public void InterruptAllLectures() {
        NotifyAll(SHAKE);
    }

    public void AddObserver(Observer o) {
        observers.Add(o);
    }

    public void NotifyAll(short message) {
        foreach (Observer o in observers) {
            o.Notify(message);
        }
    }

    /// <summary>
    /// Observers that are not TargetObject throw on the cast and are skipped. The result is true if
    /// any TargetObject's audio source is playing.
    /// </summary>
    public bool IsAnyonePlaying() {
        bool anyone = false;
        foreach (Observer o in observers) {
            try {
                TargetObject target = (TargetObject) o;
                anyone |= target.IsAudioPlaying();
            } catch (System.Exception) {
                //NOP
            }
        }
        return anyone;
    }
}
