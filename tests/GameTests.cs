/*
 * Drives the game scripts through the stub engine and checks what they leave behind: positions,
 * speeds, scores, the quit flag and the labels OnGUI drew. Each test starts from a scene rebuilt
 * by Program.Build, with the scripts' static fields reset first. Run holds a chosen key set for
 * whole Engine.Frame calls, and Touch and Hit build on it to place the ball on an object, so
 * exactly one new OnTriggerEnter fires. Expected numbers follow from the fixed 0.02 s step: a
 * velocity of 6 moves the ball 0.12 in one frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so xunit runs these one at a time: the scripts keep static state.
public class GameTests {

	GameObject ball;
	BallCtrl ctrl;

	public GameTests () {
		// xunit makes a new instance for each test, but these statics outlive it, so without this
		// reset one test's match state, paddle speed or quit flag would leak into the next.
		GameMgr.gameMode = 0;
		PlayerCtrl.playerMove = 0.0f;
		Player2Ctrl.gBall = null;
		Application.quit = false;
		Input.keys.Clear ();
		Program.Build ();
		ball = GameObject.FindGameObjectWithTag ("BALL");
		ctrl = ball.GetComponent<BallCtrl> ();
	}

	static GameObject Find (string tag) { return GameObject.FindGameObjectWithTag (tag); }
	/// <summary>
	/// Build clears GameObject.all and creates the manager's object first, so index 0 holds
	/// GameMgr.
	/// </summary>
	static GameMgr Mgr () { return GameObject.all[0].GetComponent<GameMgr> (); }

	static void Run (int frames, params KeyCode[] keys) {
		// This replaces the set rather than clearing it, so keys from an earlier Run are never
		// still held.
		Input.keys = new System.Collections.Generic.HashSet<KeyCode> (keys);
		for (int i = 0; i < frames; i++) Engine.Frame ();
	}

	// Takes the ball off everything for a frame, then puts it on the object tagged tag.
	void Touch (string tag, params KeyCode[] keys) {
		// At the origin the ball overlaps neither paddle nor wall, so every entry in the engine's
		// touching set is dropped. The next placement then counts as a fresh enter, even on the
		// paddle it was already touching.
		ball.transform.position = Vector3.zero;
		Run (1);
		ball.transform.position = Find (tag).transform.position;
		Run (1, keys);
	}

	// A hit on a paddle, served so that this paddle may hit it, with the given y force.
	void Hit (string tag, float yspeed, params KeyCode[] keys) {
		ctrl.FireBall (tag == "PLAYER1");
		ctrl.yspeed = yspeed;
		Touch (tag, keys);
	}

	[Fact]
	public void TitleShowsNameKeysAndScores () {
		Run (1);
		Assert.Equal (new[] { "PON Clone", "[space]:game start", "[ESC]:exit game", "Player1:", "0", "Player2:", "0" }, GUI.labels);
	}

	[Fact]
	public void SpaceStartsAMatchAndServesDown () {
		// The scores are set to 2 first, so the zeros checked below show that Space resets them.
		Mgr ().score1 = Mgr ().score2 = Mgr ().winner = 2;
		Run (1, KeyCode.Space);
		Assert.Equal (1, GameMgr.gameMode);
		Assert.Same (ball, Player2Ctrl.gBall);
		Assert.Equal (new[] { 0, 0, 0 }, new[] { Mgr ().score1, Mgr ().score2, Mgr ().winner });
		Assert.Equal (-6.0f, ball.rigidbody.velocity.y, 3);
		// Physics runs after Update in the same frame, so a ball placed at y 10 with velocity -6
		// ends at 10 - 6 * 0.02 = 9.88.
		Assert.Equal (10.0f - 0.12f, ball.transform.position.y, 3);
		Assert.DoesNotContain ("PON Clone", GUI.labels);
	}

	[Fact]
	public void OtherKeysOnTheTitleStartNothing () {
		Run (5, KeyCode.RightArrow, KeyCode.A);
		Assert.Equal (0, GameMgr.gameMode);
		Assert.Null (Player2Ctrl.gBall);
	}

	[Fact]
	public void EscapeQuitsOnlyOnTheTitleAndTheStartEnds () {
		// Escape is held here during a match, and the test expects it not to quit.
		Run (1, KeyCode.Space);
		Run (1, KeyCode.Escape);
		Assert.False (Application.quit);
		GameMgr.gameMode = 0;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// The first line holds an unknown word, so it is rejected whole and no frame runs. The
		// bare Escape then quits on the title, and Main's loop stops before reading Space, so
		// gameMode stays 0.
		Console.SetIn (new StringReader ("Escape Bogus\nEscape\nSpace\n"));
		Program.Main ();
		Assert.True (Application.quit);
		Assert.Contains ("not a KeyCode: Bogus", output.ToString ());
		Assert.Equal (0, GameMgr.gameMode);
	}

	[Fact]
	public void Player1PaddleMovesAndStopsAtTheWalls () {
		GameObject p1 = Find ("PLAYER1");
		Run (10, KeyCode.LeftArrow);
		Assert.Equal (-1.6f, p1.transform.position.x, 3);
		Assert.Equal (-70.0f, PlayerCtrl.playerMove);
		Run (200, KeyCode.D);
		Assert.Equal (70.0f, PlayerCtrl.playerMove);
		// The paddle (width 3) overlaps the wall at x 9 (width 1) once |dx| * 2 < 4, that is, once
		// x passes 7. It stops within one step of that point, which allows up to 7.16.
		Assert.InRange (p1.transform.position.x, 7.0f, 7.16f);
		Run (200, KeyCode.Keypad4);
		Assert.InRange (p1.transform.position.x, -7.16f, -7.0f);
		Run (1);
		Assert.Equal (0.0f, PlayerCtrl.playerMove);
	}

	[Fact]
	public void Player2PaddleWaitsThenChasesTheBall () {
		GameObject p2 = Find ("PLAYER2");
		ball.transform.position = new Vector3 (-20.0f, 0.0f, 0.0f);
		// With gBall unset, player 2 is expected to stay put even though a ball exists.
		Run (50);
		Assert.Equal (0.0f, p2.transform.position.x);
		Player2Ctrl.gBall = ball;
		Run (10);
		Assert.Equal (-2.0f, p2.transform.position.x, 3);
		Run (100);
		Assert.InRange (p2.transform.position.x, -7.2f, -7.0f);
	}

	[Fact]
	public void BallBouncesOffWallsAndEachPaddleOnce () {
		Run (1, KeyCode.Space);
		// At x -8.4 the ball is 0.6 from the wall at -9, and 0.6 * 2 < 0.5 + 1, so the next frame
		// touches the wall and neither paddle.
		ball.transform.position = new Vector3 (-8.4f, 5.0f, 0.0f);
		Run (1);
		Assert.InRange (ctrl.xspeed, 90.0f, 110.0f);
		Assert.Equal (-300.0f, ctrl.yspeed);
		Assert.True (ball.rigidbody.velocity.x > 0.0f);

		Hit ("PLAYER1", -300.0f, KeyCode.RightArrow);
		Assert.InRange (ctrl.yspeed, 300.0f, 800.0f);
		Assert.InRange (ctrl.xspeed, 70.0f - 100.0f * 1.3f, 70.0f - 100.0f * 0.9f);
		Assert.True (ball.rigidbody.velocity.y > 0.0f);
		float y = ctrl.yspeed;
		// A second touch on the same paddle, with no hit on the other paddle in between, must
		// leave yspeed unchanged.
		Touch ("PLAYER1");
		Assert.Equal (y, ctrl.yspeed);

		Hit ("PLAYER2", 300.0f);
		Assert.InRange (ctrl.yspeed, -800.0f, -300.0f);
		y = ctrl.yspeed;
		Touch ("PLAYER2");
		Assert.Equal (y, ctrl.yspeed);
	}

	[Fact]
	public void PaddleHitsClampTheYForce () {
		Hit ("PLAYER1", -100.0f);
		Assert.Equal (300.0f, ctrl.yspeed);
		Hit ("PLAYER1", -2000.0f);
		Assert.Equal (800.0f, ctrl.yspeed);
		Hit ("PLAYER2", 100.0f);
		Assert.Equal (-300.0f, ctrl.yspeed);
		Hit ("PLAYER2", 2000.0f);
		Assert.Equal (-800.0f, ctrl.yspeed);
	}

	[Fact]
	public void PointsServeAgainAndTheFifthEndsTheMatch () {
		GameMgr mgr = Mgr ();
		Run (1, KeyCode.Space);
		// Above player 2 at y 13, this frame should score for player 1. The ball is then served
		// from y 0, and after one upward 0.02 s step it sits at 0.12.
		ball.transform.position = new Vector3 (0.0f, 16.0f, 0.0f);
		Run (1);
		Assert.Equal (1, mgr.score1);
		Assert.Equal (0.12f, ball.transform.position.y, 3);
		Assert.True (ball.rigidbody.velocity.y > 0.0f);
		ball.transform.position = new Vector3 (0.0f, -6.0f, 0.0f);
		Run (1);
		Assert.Equal (1, mgr.score2);
		Assert.Equal (10.0f - 0.12f, ball.transform.position.y, 3);

		// With four points already, the next point is the fifth, which returns to the title with a
		// winner set.
		mgr.score2 = 4;
		ball.transform.position = new Vector3 (0.0f, -6.0f, 0.0f);
		Run (1);
		Assert.Equal (0, GameMgr.gameMode);
		Assert.Equal (2, mgr.winner);
		Assert.Contains ("Player2 Winner!", GUI.labels);
		Assert.True (ball.rigidbody.velocity.y < 0.0f);

		Run (1, KeyCode.Space);
		mgr.score1 = 4;
		ball.transform.position = new Vector3 (0.0f, 16.0f, 0.0f);
		Run (1);
		Assert.Equal (0, GameMgr.gameMode);
		Assert.Equal (1, mgr.winner);
		Assert.Equal (new[] { "PON Clone", "[space]:game start", "[ESC]:exit game", "Player1:", "5", "Player2:", "0", "Player1 Winner!" }, GUI.labels);
		Assert.Equal (Vector3.zero, ball.rigidbody.velocity);
	}
}
