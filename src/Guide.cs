/*
 * Animates each child of the guide with a GuideSixth, which bobs the child along one axis chosen
 * by its name, and toggles a GuideMenu when the guide is clicked. Pointer enter and exit multiply
 * or divide every child's bob speed by four. Start publishes the component through a static field
 * that other classes read via GetInstance. The Instantiate helpers load prefabs from Resources for
 * the menu and its content.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GuideSixth
{
    GameObject gameObject;
    Vector3 defaultPosition;
    Quaternion guideRotation;

    float speed = 2f;
    float distance = 0.02f;

    public GuideSixth(Transform t, Quaternion guideRotation)
    {
        gameObject = t.gameObject;
        defaultPosition = t.position;
        this.guideRotation = guideRotation;
    }

    public void Update()
    {
        // shift ranges from -0.2 to 0.8, so the child swings mostly to one side of its rest
        // position and only slightly past it.
        float shift = Mathf.Sin(Time.time * speed) * 0.5f + 0.3f;

        float x = 0;
        float y = 0;
        float z = 0;

        // The Y and Z names are swapped onto the z and y axes. Any other name leaves all three at
        // zero, so that child stays at its rest position.
        switch (gameObject.name)
        {
            case "Guide Body.+X":
                x = -1;
                break;
            case "Guide Body.-X":
                x = +1;
                break;
            case "Guide Body.+Y":
                z = -1;
                break;
            case "Guide Body.-Y":
                z = +1;
                break;
            case "Guide Body.+Z":
                y = 1;
                break;
            case "Guide Body.-Z":
                y = -1;
                break;
        }
        // The offset is turned by the rotation captured at construction, around a world position
        // also captured then, so later moves or turns of the guide are not followed.
        gameObject.transform.position = defaultPosition + guideRotation * new Vector3(x * distance, y * distance, z * distance) * shift;
    }

    /// <summary>
    /// Speed changes compound: each SpeedUp needs one SlowDown to return to the starting speed of
    /// 2.
    /// </summary>
    public void SpeedUp()
    {
        speed *= 4;
    }

    public void SlowDown()
    {
        speed /= 4;
    }
}

public class Guide : MonoBehaviour, TargetHandler
{
    public GuideMenu menu;
    private bool menuShown = false;

    private List<GuideSixth> parts = new List<GuideSixth>();

    public static Guide instance;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Guide started");
        InitMenu();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            // Only children present when Start runs are animated.
            parts.Add(new GuideSixth(gameObject.transform.GetChild(i), this.transform.rotation));
        }
        // GetInstance returns null until this line has run.
        instance = this;
    }

    protected virtual void InitMenu()
    {
        menu = new GuideMenu(this);
    }

    public static Guide GetInstance()
    {
        return instance;
    }

    public GameObject InstantiateMenuItem(string menuItemName)
    {
        // Loads "Prefabs/" plus the name and spawns it at the guide with zero rotation; GuideMenu
        // turns it afterwards.
        return Instantiate(Resources.Load("Prefabs/" + menuItemName, typeof(GameObject)), transform.position, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;

    }

    public GameObject InstantiateObject(string name, Vector3 position)
    {
        return Instantiate(Resources.Load("Prefabs/" + name, typeof(GameObject)), position, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GuideSixth obj in parts)
        {
            obj.Update();
        }
    }

    /// <summary>
    /// menuShown mirrors the menu's state, so each click alternates Show and Hide.
    /// </summary>
    protected void ToggleMenu()
    {
        if (menuShown)
        {
            menu.Hide();
            menuShown = false;
        }
        else
        {
            menu.Show();
            menuShown = true;
        }
    }

    public virtual void ClickTargetObject()
    {
        ToggleMenu();
    }

    public void EnterTargetObject()
    { 
        foreach (GuideSixth obj in parts) { obj.SpeedUp(); }
    }

    public void ExitTargetObject() { 
        foreach (GuideSixth obj in parts) { obj.SlowDown(); }
    }

    public void HoverTargetObject ()
    {

    }
}
