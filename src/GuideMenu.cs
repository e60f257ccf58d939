/*
 * Builds the guide's menu: one "badge" item is instantiated from a prefab at the guide's position,
 * given a GuideMenuItem component, linked back to this menu and turned to face the world origin.
 * Show and Hide forward to every item, and NewBadgeEarned forwards to the badge item's content.
 * The static helpers compute and apply that facing yaw.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideMenu
{
    public Guide guide;

    protected List<GuideMenuItem> items = new List<GuideMenuItem>();
    public GuideMenu(Guide guide)
    {
        Debug.Log("GuideMenu.constructor");
        this.guide = guide;

        AddMenuItem("badge");
    }

    /// <summary>
    /// Virtual so a subclass can attach its own GuideMenuItem type.
    /// </summary>
    protected virtual GuideMenuItem AttachMenuItemComponentToGameObject(GameObject o) {
        o.AddComponent<GuideMenuItem>();
        return o.GetComponent<GuideMenuItem>();
    }

    private void AddMenuItem(string name)
    {
        Debug.Log("AddMenuItem(badge)");
        GuideMenuItem o = AttachMenuItemComponentToGameObject(guide.InstantiateMenuItem(name));

        // These are set before the item's Start runs, and Start relies on itemName to build its
        // content.
        o.itemName = name;
        o.defaultPosition = guide.gameObject.transform.position;
        o.menu = this;

        RotateGameObjectTowardsCamera(o.gameObject);
        items.Add(o);
    }

    public void NewBadgeEarned() {
        foreach (GuideMenuItem item in items)
        {
            // Only the first item named "badge" is updated, and the cast throws if its content is
            // another type.
            if (item.itemName == "badge")
            {
                Debug.Log(item);
                GuideMenuItemContentBadges content = (GuideMenuItemContentBadges) item.content;
                content.NewBadgeEarned();
                break;
            }
        }
    }

    public void Hide()
    {
        foreach (GuideMenuItem item in items)
        {
            item.Hide();
        }
    }

    public virtual void Show()
    {
        foreach (GuideMenuItem item in items)
        {
            item.Show();
        }
    }

    /// <summary>
    /// Signed angle around +Y from -Z to the object's horizontal position, in -180 to 180; an
    /// object at (1,0,0) gives -90.
    /// </summary>
    public static float GetRotateTowardsCameraAngle(Vector3 objectPosition) {
        return Vector3.SignedAngle(new Vector3(0, 0, -1), new Vector3(objectPosition.x, 0, objectPosition.z), new Vector3(0, 1, 0));
    }

    public static void RotateGameObjectTowardsCamera(GameObject o) {
        // Rotate is relative to the current rotation, so this assumes the object still has the
        // zero rotation it was spawned with.
        o.transform.Rotate(new Vector3(0, GetRotateTowardsCameraAngle(o.transform.position), 0));
    }
}
