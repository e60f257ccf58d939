using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The headset's gaze pointer: hovers the object looked at every frame.
/// </summary>
public class Gaze : MonoBehaviour
{
    public TargetHandler target;

    void Update() {
        if (target != null) {
            target.HoverTargetObject();
        }
    }
}

/// <summary>
/// The start. It does the engine's part, building each scene's objects as the scene would, and
/// the headset's, turning typed lines into gaze, trigger clicks and head turns.
/// </summary>
public static class Program
{
    static Program() {
        SceneManager.sceneLoaded += BuildScene;
    }

    public static void Main() {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null) {
            Do(line);
        }
        Engine.Quit();
    }

    /// <summary>
    /// Loads the first scene and runs its first frames.
    /// </summary>
    public static void Begin() {
        SceneManager.LoadScene("domek");
        Engine.Run(0.1f);
    }

    static void BuildScene(Scene scene) {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        camera.AddComponent<Gaze>();

        GameObject guide = new GameObject("Guide");
        guide.transform.position = new Vector3(1, 0.5f, 2);
        foreach (string axis in new[] { "+X", "-X", "+Y", "-Y", "+Z", "-Z" }) {
            GameObject part = new GameObject("Guide Body." + axis);
            part.transform.SetParent(guide.transform);
            part.transform.position = guide.transform.position;
        }
        guide.AddComponent<Guide>();

        AddTarget<TargetLectureObject>("lecture1", new Vector3(-3, 0, 3), 5, false);
        AddTarget<TargetCircleLectureObject>("lecture2", new Vector3(0, 0, 4), 5, true);
        AddTarget<TargetCircleLectureObject>("lecture3", new Vector3(3, 0, 3), 5, true);
        string next;
        try {
            next = PlayerProgress.GetNextScene();
        } catch (Exception) {
            // The last scene has no portal.
            return;
        }
        AddTarget<TargetCircleConfirmationObject>("portal", new Vector3(0, 0, -4), 2, true).targetScene = next;
    }

    static T AddTarget<T>(string name, Vector3 position, float seconds, bool circled) where T : TargetObject, new() {
        GameObject target = new GameObject(name);
        target.transform.position = position;
        if (circled) {
            GameObject circle = new GameObject(name + " circle");
            circle.transform.SetParent(target.transform);
            circle.transform.position = position;
            circle.AddComponent<Renderer>();
        }
        target.AddComponent<AudioSource>().clip = AudioClip.Create(name, (int) (seconds * 44100), 1, 44100, false);
        return target.AddComponent<T>();
    }

    /// <summary>
    /// Carries out one typed line, then runs a frame, or the frames of a wait.
    /// </summary>
    public static void Do(string line) {
        string[] words = line.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1] : null;
        Gaze gaze = Camera.main.GetComponent<Gaze>();
        TargetHandler looked = words[0] == "look" && name != null ? Target(name) : null;
        float seconds;
        if (words[0] == "look" && (name == null || looked != null)) {
            if (gaze.target != null) {
                gaze.target.ExitTargetObject();
            }
            gaze.target = looked;
            if (gaze.target != null) {
                gaze.target.EnterTargetObject();
            }
        } else if (line == "click") {
            if (gaze.target != null) {
                gaze.target.ClickTargetObject();
            }
        } else if (line == "nod" || line == "shake") {
            Turn(line == "nod" ? new Vector3(15, 0, 0) : new Vector3(0, 15, 0));
        } else if (words[0] == "wait" && float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
            Engine.Run(seconds);
            return;
        } else if (line == "scene") {
            PrintScene();
        } else {
            Console.WriteLine("Can't read '" + line + "': use look NAME, look, click, nod, shake, wait SECONDS or scene");
        }
        Engine.Run(Engine.step);
    }

    /// <summary>
    /// The active object of that name that can be looked at.
    /// </summary>
    static TargetHandler Target(string name) {
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
            if (b.gameObject.name == name && b is TargetHandler) {
                return (TargetHandler) b;
            }
        }
        return null;
    }

    /// <summary>
    /// Swings the head 15 degrees either side of where it is, changing every 0.1 s for half a
    /// second, then back.
    /// </summary>
    static void Turn(Vector3 swing) {
        Transform head = Camera.main.transform;
        Quaternion start = head.rotation;
        for (int i = 0; i < 5; i++) {
            head.rotation = start * Quaternion.Euler(i % 2 == 0 ? swing : swing * -1);
            Engine.Run(0.1f);
        }
        head.rotation = start;
    }

    static void PrintScene() {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
            string line = t.gameObject.name + " at " + t.position;
            Renderer renderer = t.GetComponent<Renderer>();
            if (renderer != null) {
                Texture texture = renderer.material.mainTexture;
                line += (renderer.enabled ? ", shown " : ", hidden ") + (texture == null ? "blank" : texture.name);
            }
            AudioSource audio = t.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) {
                line += ", playing " + audio.clip.name;
            }
            Console.WriteLine(line);
        }
    }
}
