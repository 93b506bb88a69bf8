/*
 * Moves the player's paddle sideways at 8 units per second from the arrow keys, A/D or keypad 4/6,
 * and stops it at x ±7. It also publishes playerMove, which BallCtrl adds to the ball's sideways
 * speed on a PLAYER1 hit.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour {

	Transform tr;

	// Use this for initialization
	void Start () {
		tr = GetComponent<Transform> ();
	}

	/// <summary>
	/// Holds +70 while moving right, -70 while moving left, and 0 when no key is held.
	/// </summary>
	public static float playerMove = 0.0f;
	Vector3 md;
	float h = 0.0f;
	// Update is called once per frame
	void Update () {
		// Right is checked first, so holding both directions moves right.
		if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.Keypad6)) {
			h = 8.0f;
			playerMove = 70.0f;
			md = Vector3.right * h;
			// At the edge only the step is zeroed; playerMove still reports 70.
			if (transform.position.x >= 7.0f) {
				md.x = 0;
			}
			tr.Translate (md * Time.deltaTime, Space.World);
		} else if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.Keypad4)) {
			h = -8.0f;
			playerMove = -70.0f;
			md = Vector3.right * h;
			if (transform.position.x <= -7.0f) {
				md.x = 0;
			}
			tr.Translate (md * Time.deltaTime, Space.World);
		} else {
			playerMove = 0.0f;
			h = 0.0f;
		}
	}
}
