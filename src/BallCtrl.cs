/*
 * Serves the ball and bounces it off walls and paddles by resetting its rigidbody velocity and
 * pushing it with a fresh force on every event. FireBall places and launches the ball, and
 * OnTriggerEnter reacts to objects tagged WALL, PLAYER1 or PLAYER2. The ballDown flag alternates
 * between the two paddles, so each paddle can return the ball only once per pass. A PLAYER1 return
 * also adds PlayerCtrl.playerMove to the sideways speed.
 */
using UnityEngine;

public class BallCtrl : MonoBehaviour {

	/// <summary>
	/// Holds the jittered speed pair while it is scaled, before it is split back into xspeed and
	/// yspeed.
	/// </summary>
	Vector3 vt;
	/// <summary>
	/// While true, only a PLAYER1 trigger is acted on; while false, only a PLAYER2 trigger is acted
	/// on.
	/// </summary>
	bool  ballDown = false;

	public float xspeed = 300.0f;
	public float yspeed = 300.0f;
	public float xspeedInit = 100.0f;
	public float yspeedInit = 300.0f;
	public float yspeedMax = 800.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// down true serves from y=10 heading down with negative speeds; false serves from the origin
	/// heading up. ballDown records which paddle may hit next.
	/// </summary>
	public void FireBall(bool down) {
		// Zeroing first makes the new force start the ball from rest instead of adding to its old
		// motion.
		gameObject.rigidbody.velocity = Vector3.zero;
		if (down == true) { 
			xspeed = -xspeedInit;
			yspeed = -yspeedInit;
			gameObject.transform.position = new Vector3 ( 0.0f, 10.0f, 0.0f );
		} else {
			xspeed = xspeedInit;
			yspeed = yspeedInit;
			gameObject.transform.position = Vector3.zero;
		}
		ballDown = down;
		gameObject.rigidbody.AddForce( new Vector3( xspeed, yspeed, 0.0f  ), ForceMode.Force );
	}

	void OnTriggerEnter( Collider c ) {
		Debug.Log ( "WALL" );
		if (c.gameObject.tag == "WALL") {
			Debug.Log ( "WALL" );
			gameObject.rigidbody.velocity = Vector3.zero;
			// A wall flips only the sideways direction and adds up to ±10 jitter, so the vertical
			// speed is unchanged.
			xspeed = -xspeed;
			xspeed += Random.Range (-10.0f, 10.0f);
			gameObject.rigidbody.AddForce (new Vector3 (xspeed, yspeed, 0.0f), ForceMode.Force);
		} else if (c.gameObject.tag == "PLAYER1" && ballDown == true) {
			Debug.Log ("Player");
			gameObject.rigidbody.velocity = Vector3.zero;
			yspeed = -yspeed;
			yspeed += Random.Range (-10.0f, 10.0f);
			// Worked example: yspeed -300 flips to 300, gains +5 jitter to 305, and a 1.2 scale
			// gives 366. That value lies inside the clamps below.
			vt = new Vector3(xspeed, yspeed, 0.0f) * Random.Range(0.9f, 1.3f);
			xspeed = vt.x;
			yspeed = vt.y;
			// A moving paddle adds ±70 to the sideways speed, which lets the player steer the
			// return.
			xspeed += PlayerCtrl.playerMove;
			// Any result below yspeedInit, including a negative one, is raised to yspeedInit, so
			// the ball always heads up.
			if(yspeed <= yspeedInit){
				yspeed = yspeedInit;
			}
			if(yspeed >= yspeedMax){
				yspeed = yspeedMax;
			}
			Debug.Log(yspeed);
			gameObject.rigidbody.AddForce (new Vector3 (xspeed, yspeed, 0.0f), ForceMode.Force);
			ballDown = false;
		} else if (c.gameObject.tag == "PLAYER2" && ballDown == false) {
			Debug.Log ("Player");
			gameObject.rigidbody.velocity = Vector3.zero;
			yspeed = -yspeed;
			yspeed += Random.Range (-10.0f, 10.1f);
			vt = new Vector3(xspeed, yspeed, 0.0f) * Random.Range(0.9f, 1.3f);
			xspeed = vt.x;
			yspeed = vt.y;
			// Mirrors the PLAYER1 clamp: y ends between -yspeedMax and -yspeedInit, so the ball
			// always heads down.
			if(yspeed >= -yspeedInit){
				yspeed = -yspeedInit;
			}
			if(yspeed <= -yspeedMax){
				yspeed = -yspeedMax;
			}
			Debug.Log(yspeed);
			gameObject.rigidbody.AddForce (new Vector3 (xspeed, yspeed, 0.0f), ForceMode.Force);
			ballDown = true;
		}

	}
}
