/*
 * A lecture target that shows its first child's renderer as a highlight circle only while hovered,
 * hiding it in Start and on exit.
 */
using UnityEngine;

public class TargetCircleLectureObject : TargetLectureObject
{
    protected Renderer circleRenderer;


    public void Start()
    {
        base.Start();
        circleRenderer = gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>();
        circleRenderer.enabled = false;
    }

    public override void HoverTargetObject()
    {
        circleRenderer.enabled = true;
    }

    public override void ExitTargetObject()
    {
        circleRenderer.enabled = false;
    }
}
