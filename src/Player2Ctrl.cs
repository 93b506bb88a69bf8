/*
 * Moves the computer paddle sideways toward the ball's x at 10 units per second, and stops it at x
 * ±7. It stays still until GameMgr assigns the static gBall.
 */
using UnityEngine;

public class Player2Ctrl : MonoBehaviour {


	Transform tr;

	public static GameObject gBall;
	Vector3 md;
	float h;

	// Use this for initialization
	void Start () {
		tr = GetComponent<Transform> ();
	}
	
	// Update is called once per frame
	void Update () {

		// A Unity object tests false when null or destroyed, so the paddle idles before the first
		// serve.
		if (gBall) {
						// Player2の現在の位置
						Vector3 p = tr.position;
						if (p.x < gBall.transform.position.x) {
								// Ballが右側にいるとき
								h = 10.0f;
								md = Vector3.right * h;
								// At the edge the step is zeroed instead of clamping the position,
								// so a frame's step can pass ±7 slightly.
								if (transform.position.x >= 7.0f) {
										md.x = 0;
								}
								tr.Translate (md * Time.deltaTime, Space.World);
						} else {
								// Ballが左側にいるとき
								h = -10.0f;
								md = Vector3.right * h;
								if (transform.position.x <= -7.0f) {
										md.x = 0;
								}
								tr.Translate (md * Time.deltaTime, Space.World);
						}
				}
	}
}
