/*
 * Keeps the player's progress in one process-wide instance, loaded from a JSON file on first
 * access and written back by Save. It tracks the lecture objects that exist and those completed in
 * each scene, plus a tutorial flag, with badges stored as "scene.object" strings. A fixed scene
 * list drives GetNextScene and GetPreviousScene. giveBadge records the badge, refreshes the guide
 * menu and notifies observers with TURN_CONFIRMATION_TARGET when the unlock threshold is hit
 * exactly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.IO;

[Serializable]
class BadgeContainer {
    [SerializeField]
    List<string> badges = new List<string>();

    public void Add(string key, string value) {
        string registeredBadgeName = key + "." + value;

        if (!badges.Contains(registeredBadgeName)) {
            badges.Add(registeredBadgeName);
        }
    }

    public bool Contains(string key, string value) {
        return badges.Contains(key + "." + value);
    }

    public int GetCountOnScene(string sceneName) {
        int count = 0;

        badges.ForEach((string badgeName) => {
            // The prefix includes the dot, so counting for "moon" does not match "moon2.x".
            if (badgeName.StartsWith(sceneName + ".")) {
                count++;
            }
        });
        return count;
    }
}

[Serializable]
public class PlayerProgress : Observable
{
    private const string fname = "Data/player_progress.json";
    private static string[] scenes = { "domek", "moon2", "moon3" };

    private static PlayerProgress instance = null;

    [SerializeField]
    private BadgeContainer earnedBadges;

    [SerializeField]
    private BadgeContainer allBadges;

    private List<Observer> observers = new List<Observer>();

    [SerializeField]
    bool tutorialCompleted = false;


    private PlayerProgress() {
        earnedBadges = new BadgeContainer();
        allBadges = new BadgeContainer();
    }

    public bool IsTutorialCompleted() {
        return tutorialCompleted;
    }

    public void SetTutorialCompleted() {
        tutorialCompleted = true;
    }

    /// <summary>
    /// An unlisted scene yields scenes.Length, so GetNextScene throws and GetPreviousScene returns
    /// the last scene.
    /// </summary>
    private static int GetCurrentSceneIndex() {
        string curSceneName = SceneManager.GetActiveScene().name;
        int curSceneIndex = 0;
        while (curSceneIndex < scenes.Length && curSceneName != scenes[curSceneIndex])
        {
            ++curSceneIndex;
        }
        return curSceneIndex;
    }

    public static string GetNextScene() {
        int curSceneIndex = GetCurrentSceneIndex();
        int nextSceneIndex = curSceneIndex + 1;

        if (nextSceneIndex >= scenes.Length) {
            throw new NoMoreLevelsException();
        }
        return scenes[nextSceneIndex];
    }

    public static string GetPreviousScene() {
        int curSceneIndex = GetCurrentSceneIndex();
        int previousSceneIndex = curSceneIndex - 1;
        // Only the first listed scene gives -1; an unlisted scene does not reach this check.
        if (previousSceneIndex == -1) {
            throw new ThereIsNoLevelBeforeTheFirstOneException();
        }
        return scenes[previousSceneIndex];
    }


    /// <summary>
    /// Later calls always return the first instance, whether it came from the file or from the
    /// constructor.
    /// </summary>
    public static PlayerProgress GetPlayerProgress() {
        if (instance != null){
            return instance;
        } else if (System.IO.File.Exists(fname)) {
            StreamReader reader = new StreamReader(fname);
            instance = JsonUtility.FromJson<PlayerProgress>(reader.ReadToEnd());
            reader.Close();
            return instance;
        } else {
            instance = new PlayerProgress();
            return instance;
        }
    }

    /// <summary>
    /// File.Create truncates any existing file, so the whole instance is rewritten each time.
    /// </summary>
    public static void Save() {
        using (StreamWriter outputFile = new StreamWriter(File.Create(fname)))
        {
            outputFile.Write(JsonUtility.ToJson(instance));
        }
    }

    public void giveBadge(string objectName) {
        earnedBadges.Add(SceneManager.GetActiveScene().name, objectName);
        // Requires the Guide to have run Start, since its static instance is read here.
        Guide.GetInstance().menu.NewBadgeEarned();

        // With justNow the counts must be equal, so only the badge that reaches the limit triggers
        // the notification.
        if (LimitForUnlockingNewLevelReached(true))
        {
            NotifyAll(CameraController.TURN_CONFIRMATION_TARGET);
        }
    }

    public int GetAllBadgeCountOnThisScene() {
        string sceneName = SceneManager.GetActiveScene().name;
        return allBadges.GetCountOnScene(sceneName);
    }

    public int GetEarnedBadgeCountOnThisScene() {
        string sceneName = SceneManager.GetActiveScene().name;
        return earnedBadges.GetCountOnScene(sceneName);
    }

    public bool LimitForUnlockingNewLevelReached(bool justNow) {
        string sceneName = SceneManager.GetActiveScene().name;
        int allBadges = this.allBadges.GetCountOnScene(sceneName);
        int earnedBadges = this.earnedBadges.GetCountOnScene(sceneName);
        // One badge needs 1; otherwise floor of two thirds: 2 needs 1, 3 needs 2, 4 needs 2, 5
        // needs 3, and 0 needs 0.
        int limit = allBadges == 1 
            ? 1
            : (int) Math.Floor(allBadges * (2.0 / 3.0));
        return justNow ? earnedBadges == limit : earnedBadges >= limit;
    }

    public bool IsBadgeGiven(string sceneName, string objectName) {
        return earnedBadges.Contains(sceneName, objectName);
    }

    /// <summary>
    /// Re-registering the same object is ignored; the result tells the caller whether its badge was
    /// already earned.
    /// </summary>
    public bool RegisterLectureObject(string sceneName, string objectName) {
        allBadges.Add(sceneName, objectName);
        return IsBadgeGiven(sceneName, objectName);
    }

    public void AddObserver(Observer o) {
        observers.Add(o);
    }

    public void RemoveObserver(Observer o) {
        observers.Remove(o);
    }

    public void NotifyAll(short message) {
        foreach (Observer o in observers) {
            o.Notify(message);
        }
    }
}

class NoMoreLevelsException : Exception
{
    public NoMoreLevelsException() {  }
}

class ThereIsNoLevelBeforeTheFirstOneException : Exception
{
    public ThereIsNoLevelBeforeTheFirstOneException() {  }
}
