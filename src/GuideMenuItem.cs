/*
 * A clickable entry of the guide's menu. Start adds a collider and an EventTrigger, builds content
 * from itemName, halves the scale and hides the item. Show lifts it 1 unit and activates it. Hide
 * closes any open content, snaps it back to defaultPosition and deactivates it. A click toggles
 * the content.
 */
using UnityEngine;

public class GuideMenuItem : TargetObject
{
    public GuideMenu menu;
    public Vector3 defaultPosition;

    public string itemName;

    public GuideMenuItemContent content;
    private bool contentShown = false;

    // Use this for initialization
    public new void Start()
    {
        Debug.Log("GuideMenuItem.Start()");
        base.Start();
        gameObject.AddComponent<BoxCollider>();
        gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        switch (itemName) {
            case ("badge"):
                content = new GuideMenuItemContentBadges(this);
                break;
        }
        gameObject.transform.localScale *= 0.5f;
        Hide();
    }

    public void Show()
    {
        Debug.Log("GuideMenuItem.Show()");
        // The lift is relative, so it relies on Hide having reset the position to defaultPosition
        // first.
        gameObject.transform.position += new Vector3(0, 1f, 0);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (contentShown)
        {
            HideContent();
        }
        gameObject.transform.position = defaultPosition;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Menu items ignore every gesture message.
    /// </summary>
    public override void Notify(short message)
    {
    }

    public override void ClickTargetObject() {

        if (!contentShown) {
            ShowContent();
        } else {
            HideContent();
        }
    }

    protected virtual void ShowContent()
    {
        content.Show();
        contentShown = true;
    }

    private void HideContent()
    {
        content.Hide();
        contentShown = false;
    }
}
