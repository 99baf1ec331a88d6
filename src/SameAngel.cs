using UnityEngine;

/// <summary>
/// Turns the object toward the main camera, then forces the x angle to the fixed value.
/// </summary>
public class SameAngel : MonoBehaviour {
	private Camera cam;
	public int x;//alles in x gepackt 0-ist gerade Y ist gedreht

	// Use this for initialization
	void Start () {
		cam = Camera.mainCamera;
	
	}
	
	// Update is called once per frame
	void Update () {
		this.gameObject.transform.LookAt(cam.transform);

		Vector3 currentAngel = this.gameObject.transform.eulerAngles;
		// Overrides the pitch that LookAt just set, so only the other axes follow the camera.
		currentAngel.x =x;
		this.gameObject.transform.eulerAngles = currentAngel;
	}
}
