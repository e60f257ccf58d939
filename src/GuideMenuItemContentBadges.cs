/*
 * Fills the content with one badge per lecture object registered in the current scene. Textures
 * are assigned by position: the first earned-count badges get the golden texture and the rest a
 * black-and-white one. InitContent runs from the base constructor, and NewBadgeEarned reapplies
 * the textures.
 */
using UnityEngine;

public class GuideMenuItemContentBadges : GuideMenuItemContent
{
    private Texture goldenTexture, bwTexture;

    // Use this for initialization
    public GuideMenuItemContentBadges(GuideMenuItem menuItem) : base(menuItem)
    {
        Debug.Log("GuideMenuItemContentBadges.constructor()");
    }

    public override void InitContent()
    {
        Debug.Log("GuideMenuItemContentBadges.InitContent()");
        // The number is read once here, so objects registered later get no badge in this menu.
        int number = menuItem.cameraController.playerProgress.GetAllBadgeCountOnThisScene();

        for (int i = 0; i < number; i++)
        {
            Debug.Log("creating obj");
            GameObject obj = CreateObject("badge");

            // The golden texture is taken from the first badge's child material before any swap,
            // and the black-and-white one is loaded once.
            if (i == 0) {
                Renderer renderer = obj.transform.GetChild(0).gameObject.GetComponent<Renderer>();
                goldenTexture = renderer.material.mainTexture;
                bwTexture = (Texture) Resources.Load("Textures/tex_badge_bw", typeof(Texture));
            }
            // Objects start 1 unit above the item and inactive until Show.
            obj.transform.position = menuItem.transform.position + new Vector3(0, 1, 0);
            obj.SetActive(false);
            contentObjects.Add(obj);
        }
        SetTextures();
    }

    private void SetTextures() {
        int allBadges = menuItem.cameraController.playerProgress.GetAllBadgeCountOnThisScene();
        int earnedBadges = menuItem.cameraController.playerProgress.GetEarnedBadgeCountOnThisScene();
        for (int i = 0; i < allBadges; i++)
        {
            GameObject obj = contentObjects[i];
            Renderer renderer = obj.transform.GetChild(0).gameObject.GetComponent<Renderer>();
            // Badges are coloured by index, not by which object was completed; with 3 of 5 earned,
            // the first three are golden.
            renderer.material.mainTexture = i < earnedBadges ? goldenTexture : bwTexture;
        }
    }

    public void NewBadgeEarned() {
        SetTextures();
    }
}
