using UnityEngine;

/// <summary>
/// Drifts the earned-badge model upward at 5 units per second and destroys it after one second.
/// </summary>
public class GivenBadge : MonoBehaviour {

    float creationTime;
    float lifetime = 1.0f;
    float velocity = 5f;

    // Use this for initialization
    void Start () {
        creationTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        // Destroy takes effect at the end of the frame, so this frame still moves the object.
        if (creationTime + lifetime < Time.time) {
            Destroy(gameObject);
        }
        this.transform.position += new Vector3(0f, Time.deltaTime * velocity, 0f);
	}
}
