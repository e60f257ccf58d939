/*
 * Base for objects that fan out above a menu item. The constructor stores the item, creates the
 * list and then calls InitContent. Because of that order, fields a subclass assigns in its own
 * constructor are not yet set when InitContent runs. Show activates and offsets each object, and
 * Hide returns each one to the item's position and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GuideMenuItemContent
{
    protected GuideMenuItem menuItem;
    protected List<GameObject> contentObjects = null;

    // Use this for initialization
    public GuideMenuItemContent(GuideMenuItem menuItem)
    {
        this.menuItem = menuItem;
        contentObjects = new List<GameObject>();
        InitContent();
    }

    public abstract void InitContent();

    public void Show()
    {
        Debug.Log("GuideMenuItemContent.Show()");
        for (int i = 0; i < contentObjects.Count; i++)
        {
            Debug.Log("obj " + i + " set active");
            GameObject obj = contentObjects[i];
            float interval = 0.6f;

            obj.SetActive(true);
            // Objects sit 0.6 apart, centred on the item and 1 unit up; three objects get x
            // offsets 0.6, 0 and -0.6 before the offset is turned by the item's facing yaw.
            Vector3 offset = new Vector3(interval * (contentObjects.Count - 1) / 2 - i * interval, 1, 0);
            offset = Quaternion.AngleAxis(GuideMenu.GetRotateTowardsCameraAngle(menuItem.transform.position), Vector3.up) * offset;
            // The offset is added, not assigned, so it relies on Hide having reset the object to
            // the item's position.
            obj.transform.position += offset;
        }
    }

    public void Hide()
    {
        if (contentObjects == null)
        {
            Debug.Log("ERROR in GuideMenuItemContent: nothing to hide");
            return;
        }
        foreach (GameObject obj in contentObjects)
        {
            Debug.Log("obj set NOT active");
            obj.transform.position = menuItem.transform.position;
            obj.SetActive(false);
        }
    }

    protected GameObject CreateObject(string name)
    {
        // Reaches the guide through the item's menu, so menu must be set before the content is
        // built.
        GameObject result = menuItem.menu.guide.InstantiateObject(name, menuItem.transform.position);
        GuideMenu.RotateGameObjectTowardsCamera(result);
        return result;
    }
}
