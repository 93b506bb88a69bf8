/*
 * Runs the match as a two-state loop. gameMode 0 waits for Space to start or Escape to quit, and
 * gameMode 1 watches the ball's height each frame. Passing y 15 scores for player 1 and serves
 * upward from the origin; falling below -5 scores for player 2 and serves downward. Reaching 5
 * points sets winner and returns to mode 0. OnGUI draws the menu, the scores and the winner.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour {
	public int score1 = 0;
	public int score2 = 0;
	public GameObject Ball;
	GameObject gBall;

	/// <summary>
	/// Static so other scripts can read it without a reference; 0 means idle and 1 means a rally is
	/// in play.
	/// </summary>
	public static int gameMode = 0;
	/// <summary>
	/// 0 means no winner yet; 1 or 2 names the player who reached 5.
	/// </summary>
	public int winner = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameMode == 0) {
			if(Input.GetKey(KeyCode.Space) == true){
				score1 = 0;
				score2 = 0;
				// Assigning the static field also starts Player2Ctrl tracking the ball.
				gBall =Player2Ctrl.gBall = GameObject.FindGameObjectWithTag("BALL");
				Player2Ctrl.gBall.GetComponent<BallCtrl>().FireBall(true);
				gameMode = 1;
				winner = 0;
			}else if(Input.GetKey( KeyCode.Escape) == true){
				Application.Quit();
			}
		}else{

			Vector3 p = gBall.transform.position;

			if(p.y > 15.0f){
				score1 ++;
				if(score1 >= 5){
					gameMode = 0;
					winner = 1;
					gBall.rigidbody.velocity = Vector3.zero;
				}else{
				gBall =Player2Ctrl.gBall = GameObject.FindGameObjectWithTag("BALL");
				Player2Ctrl.gBall.GetComponent<BallCtrl>().FireBall(false);
				}
			}else if (gBall != null){
				if(gBall.transform.position.y < -5.0f){
					score2 ++;
					if(score2 >= 5){
						gameMode = 0;
						winner = 2;
					}else{
					gBall =Player2Ctrl.gBall = GameObject.FindGameObjectWithTag("BALL");
					Player2Ctrl.gBall.GetComponent<BallCtrl>().FireBall(true);
					}
				}
			}
		}
	}

	void OnGUI(){
		// Scales a 480×262.5 layout to the screen; on a 960×525 screen, each layout unit becomes 2
		// pixels.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(Screen.width/480.0f, Screen.height/262.5f, 1.0f));

		if(gameMode == 0){
			GUI.Label(new Rect(60.0f, 100.0f, 400.0f, 30.0f), "PON Clone");
			GUI.Label(new Rect(60.0f, 130.0f, 400.0f, 30.0f), "[space]:game start");
			GUI.Label(new Rect(60.0f, 160.0f, 400.0f, 30.0f), "[ESC]:exit game");
		}
		GUI.Label (new Rect (10.0f, 10.0f, 50.0f, 20.0f), "Player1:");
		GUI.Label (new Rect (60.0f, 10.0f, 50.0f, 20.0f), score1.ToString());
		GUI.Label (new Rect (10.0f, 30.0f, 50.0f, 20.0f), "Player2:");
		GUI.Label (new Rect (60.0f, 30.0f, 50.0f, 20.0f), score2.ToString());

		if(winner == 1){
			GUI.Label (new Rect(200.0f, 100.0f, 200.0f, 30.0f), "Player1 Winner!");
		}else if(winner == 2){
			GUI.Label (new Rect(200.0f, 100.0f, 200.0f, 30.0f), "Player2 Winner!");
		}
	}
}
