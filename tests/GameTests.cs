/*
 * Plays the example the way a player would, through Program.Do, then asserts on the text that
 * Engine and the scripts print and on the objects in the scene. The constructor gives each test a
 * new temporary working folder that holds a Data folder for saved progress. Restart then clears
 * the static instance of PlayerProgress and loads domek. Because that load happens at the end of a
 * frame, it removes every object an earlier test left behind. Play returns only the output written
 * during its own lines, so each assertion sees one step at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test plays the example's scenes from a new start, in a working folder of its own.
/// </summary>
public class GameTests
{
    StringWriter output = new StringWriter();

    public GameTests() {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("Data");
        Console.SetOut(output);
        Restart();
    }

    /// <summary>
    /// Starts again as a new run of the program would, with no progress in memory.
    /// </summary>
    void Restart() {
        typeof(PlayerProgress).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Program.Begin();
    }

    string Play(params string[] lines) {
        // Play cuts the output at the builder's length from before the lines ran. Each line that
        // is not a wait runs one 0.02 s frame, so a plain command moves the clock on by
        // Engine.step.
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines) {
            Program.Do(line);
        }
        return output.ToString().Substring(from);
    }

    string Earn(string lecture) {
        // The click starts the 5 s lecture clip. The 7 s wait outlasts both the clip and the badge
        // that follows it, which the badge test finds gone 6.8 s after its click.
        return Play("look " + lecture, "click", "wait 7");
    }

    static Transform Find(string name) {
        return UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == name);
    }

    /// <summary>
    /// The textures of the badge models shown, the menu item's first.
    /// </summary>
    static string[] BadgeTextures() {
        // Only prefabs loaded through Resources have a child named model, and its texture carries
        // the name of a Resources file.
        return UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.gameObject.name == "model").Select(r => r.material.mainTexture.name).ToArray();
    }

    [Fact]
    public void SwingsFireShakeAndNod_ATrembleAboutZeroFiresNothing() {
        string shake = Play("shake");
        Assert.Contains("SHAKE", shake);
        Assert.DoesNotContain("NOD", shake);
        string nod = Play("nod");
        Assert.Contains("NOD", nod);
        Assert.DoesNotContain("SHAKE", nod);

        Transform head = Camera.main.transform;
        string tremble = "";
        foreach (Vector3 axis in new[] { Vector3.up, new Vector3(1, 0, 0) }) {
            for (int i = 0; i < 10; i++) {
                // Each rotation is absolute, so the head trembles 1 degree either side of straight
                // ahead every 0.1 s, first about y and then about x. Turn swings 15 degrees
                // instead. These small trembles must not count as a gesture.
                head.rotation = Quaternion.Euler(axis * (i % 2 == 0 ? 1 : -1));
                tremble += Play("wait 0.1");
            }
        }
        Assert.DoesNotContain("SHAKE", tremble);
        Assert.DoesNotContain("NOD", tremble);
    }

    [Fact]
    public void ALecturePlaysAlone_AndAShakeStopsItWithNoBadge() {
        Assert.Contains("lecture2 plays lecture2", Play("look lecture2", "click"));
        Assert.DoesNotContain("plays", Play("look lecture3", "click"));
        // The shake takes five 0.1 s steps plus one frame, well inside the clip. The 6 s wait then
        // passes the point where the clip would have ended.
        string shaken = Play("shake", "wait 6");
        Assert.Contains("lecture2 stops lecture2", shaken);
        Assert.DoesNotContain("Earned badge", shaken);
    }

    [Fact]
    public void ALectureHeardToItsEndGivesItsBadgeOnce() {
        // Look and click take one frame each, so the 5.7 s wait ends well after the 5 s clip. The
        // coins play at lecture2's position, (0, 0, 4).
        string heard = Play("look lecture2", "click", "wait 5.7");
        Assert.Contains("Earned badge domek.lecture2", heard);
        Assert.Contains("Playing coins at (0.00, 0.00, 4.00)", heard);
        float height = Find("badge(Clone)").position.y;
        Play("wait 0.1");
        Assert.True(Find("badge(Clone)").position.y > height);
        Play("wait 1");
        Assert.Null(Find("badge(Clone)"));
        // The gaze is still on lecture2, so this click hits it again, and a second hearing must
        // give no second badge.
        Assert.DoesNotContain("Earned badge", Play("click", "wait 6"));
    }

    [Fact]
    public void TwoThirdsOfTheLecturesUnlockThePortalOnce() {
        Assert.DoesNotContain("plays", Play("look portal", "click"));
        Assert.DoesNotContain("new_level_unlocked", Earn("lecture2"));
        Assert.Contains("Playing new_level_unlocked", Earn("lecture3"));
        Assert.DoesNotContain("new_level_unlocked", Earn("lecture1"));
        Assert.Contains("portal plays portal", Play("look portal", "click"));
    }

    [Fact]
    public void OneLectureOfOneUnlocksThePortal() {
        SceneManager.LoadScene("moon2");
        // One frame lets the load happen, since a scene changes only at the end of a frame.
        Engine.Run(Engine.step);
        // Inactive objects drop out of FindObjectsOfType, which leaves lecture1 as the only
        // lecture the scene still finds.
        Find("lecture2").gameObject.SetActive(false);
        Find("lecture3").gameObject.SetActive(false);
        Assert.Contains("Playing new_level_unlocked", Earn("lecture1"));
        Assert.Contains("portal plays portal", Play("look portal", "click"));
    }

    [Fact]
    public void ANodDuringThePortalsPromptLoadsItsTargetScene() {
        Earn("lecture2");
        Earn("lecture3");
        string nodded = Play("look portal", "click", "nod");
        Assert.Contains("Playing confirmed", nodded);
        Assert.DoesNotContain("Loaded scene", nodded);
        Assert.Contains("Loaded scene moon2", Play("wait 3"));
    }

    [Fact]
    public void ANodBeforeThePromptOrPastItsWindowDoesNothing() {
        Earn("lecture2");
        Earn("lecture3");
        // The first nod comes before any prompt. The second comes 8.5 s after the click, past the
        // prompt's window.
        string late = Play("nod", "look portal", "click", "wait 8.5", "nod", "wait 4");
        Assert.DoesNotContain("confirmed", late);
        Assert.DoesNotContain("Loaded scene", late);
    }

    [Fact]
    public void TheCircleShowsWhileItsTargetIsLookedAt() {
        Renderer lecture = Find("lecture2 circle").GetComponent<Renderer>();
        Renderer portal = Find("portal circle").GetComponent<Renderer>();
        Play("look lecture2");
        Assert.True(lecture.enabled);
        Play("look portal");
        Assert.False(lecture.enabled);
        Assert.True(portal.enabled);
        Play("look");
        Assert.False(portal.enabled);
    }

    [Fact]
    public void TheGuideBobsFourTimesFasterWhileLookedAt_AndAClickTogglesItsMenu() {
        Transform part = Find("Guide Body.+X");
        // The guide stands at x = 1, and this part bobs 0.02 along -x, at the last frame's time.
        Func<float, float> bob = speed => 1 - 0.02f * (Mathf.Sin((Time.time - Engine.step) * speed) * 0.5f + 0.3f);
        Play("look Guide");
        // Frame calls Update before it advances the clock. After a Play the time is therefore one
        // step past the Update that moved the part, which is why bob uses Time.time minus the
        // step.
        Assert.Equal(bob(8), part.position.x, 4);
        Play("look");
        Assert.Equal(bob(2), part.position.x, 4);

        Play("look Guide", "click");
        Assert.Equal(new Vector3(1, 1.5f, 2), Find("badge(Clone)").position);
        Play("click");
        Assert.Null(Find("badge(Clone)"));
    }

    [Fact]
    public void TheBadgeItemFansOutABadgeALecture_EarnedOnesGolden() {
        Earn("lecture2");
        Play("look Guide", "click", "look badge(Clone)", "click");
        // The menu item's badge comes first, then one badge per lecture. With only lecture2
        // earned, one of the three is golden.
        Assert.Equal(new[] { "badge", "badge", "tex_badge_bw", "tex_badge_bw" }, BadgeTextures());
        Earn("lecture3");
        Assert.Equal(new[] { "badge", "badge", "badge", "tex_badge_bw" }, BadgeTextures());
        Play("look badge(Clone)", "click");
        Assert.Single(BadgeTextures());
        Play("click", "look Guide", "click");
        Assert.Empty(BadgeTextures());
    }

    [Fact]
    public void ProgressIsSavedOnQuitAndLoadedAtTheNextStart() {
        Earn("lecture2");
        Earn("lecture3");
        Play("look portal", "click", "nod", "wait 3.1");
        Engine.Quit();
        // Quit sends OnApplicationQuit, and the file must then exist in this test's own Data
        // folder.
        Assert.Contains("domek.lecture3", File.ReadAllText("Data/player_progress.json"));
        // Restart empties the in-memory instance, so the progress checked below must come from the
        // saved file.
        Restart();
        Assert.True(PlayerProgress.GetPlayerProgress().IsTutorialCompleted());
        Assert.DoesNotContain("Earned badge", Earn("lecture2"));
        Assert.Contains("portal plays portal", Play("look portal", "click"));
    }

    [Fact]
    public void LevelsGoDomekMoon2Moon3AndThrowPastEitherEnd() {
        Assert.Equal("moon2", PlayerProgress.GetNextScene());
        Assert.Equal("ThereIsNoLevelBeforeTheFirstOneException", Assert.ThrowsAny<Exception>(() => PlayerProgress.GetPreviousScene()).GetType().Name);
        SceneManager.LoadScene("moon3");
        // Loading moon3 also runs BuildScene, whose catch leaves this last scene without a portal.
        Engine.Run(Engine.step);
        Assert.Equal("moon2", PlayerProgress.GetPreviousScene());
        Assert.Equal("NoMoreLevelsException", Assert.ThrowsAny<Exception>(() => PlayerProgress.GetNextScene()).GetType().Name);
    }
}
