/*
 * A lecture target: clicking plays its audio through TargetObject, and hearing it to the end
 * without a shake earns its badge once. Start registers the object in PlayerProgress under its
 * scene and name and learns whether the badge was already earned. After a badge is earned, Update
 * plays a coin sound and spawns a rising badge 0.5 s later. If this badge reached the unlock
 * threshold, it also plays the unlock sound 1 s later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TargetLectureObject : TargetObject
{
    private AudioClip giveBadgeSound;
    protected AudioClip newLevelUnlockedSound;
    private float badgeGivenAtTime;

    private const float giveBadgeSoundAndAnimationDelay = 0.5f;
    private const float playNewLevelUnlockedSoundDeley = 1f;

    private bool badgeGiven = false;

    private Vector3 badgeObjectOffset = new Vector3(0, 1, 0);

    bool playGiveBadgeSoundAndAnimation = false;
    bool playNewLevelUnlockedSound = false;

    public void Start()
    {
        base.Start();
        // Objects with the same name in one scene share a single badge key.
        badgeGiven = cameraController.playerProgress.RegisterLectureObject(SceneManager.GetActiveScene().name, gameObject.name);

        giveBadgeSound = (AudioClip) Resources.Load("Sounds/coins", typeof(AudioClip));
        newLevelUnlockedSound = (AudioClip) Resources.Load("Sounds/new_level_unlocked", typeof(AudioClip));
    }

    protected virtual void GiveBadge()
    {
        if (badgeGiven)
        {
            return;
        }
        badgeGiven = true;
        playGiveBadgeSoundAndAnimation = true;
        cameraController.playerProgress.giveBadge(gameObject.name);

        // Runs after giveBadge, so the count already includes this badge.
        playNewLevelUnlockedSound = cameraController.playerProgress.LimitForUnlockingNewLevelReached(true);

        badgeGivenAtTime = Time.time;
        string badgeName = SceneManager.GetActiveScene().name + "." + gameObject.name;
        Debug.Log("Earned badge " + badgeName);
    }

    public void Update()
    {
        // playInterrupted starts true and is cleared only by a click, so an object that was never
        // clicked earns nothing; a shake sets it back to true.
        if (!base.audioSource.isPlaying && !playInterrupted && !badgeGiven) {
            GiveBadge();
        }

        if (playGiveBadgeSoundAndAnimation)
        {
            if (badgeGivenAtTime + giveBadgeSoundAndAnimationDelay < Time.time)
            {
                playGiveBadgeSoundAndAnimation = false;
                AudioSource.PlayClipAtPoint(giveBadgeSound, transform.position);
                // The badge spawns 1 unit above, faces the origin, and GivenBadge lifts it 5 units
                // per second and destroys it after 1 s.
                GameObject badge = Instantiate(Resources.Load("Prefabs/badge", typeof(GameObject)), transform.position + badgeObjectOffset, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                GuideMenu.RotateGameObjectTowardsCamera(badge);
                badge.AddComponent<GivenBadge>();
            }
        }

        if (playNewLevelUnlockedSound && badgeGivenAtTime + playNewLevelUnlockedSoundDeley < Time.time) {
            playNewLevelUnlockedSound = false;
            AudioSource.PlayClipAtPoint(newLevelUnlockedSound, transform.position);
        }
    }


    public override void Notify(short message)
    {
        if (message == CameraController.SHAKE)
        {
            audioSource.Stop();
            // Marks the playback as interrupted so the ended audio does not award the badge.
            playInterrupted = true;
        }
    }
}
