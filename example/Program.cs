using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part. Builds the scene in code, then each typed line names the keys
/// held and may end in a frame count; after it the positions and the labels OnGUI drew are printed.
/// </summary>
public static class Program {

	static GameObject Box (string tag, float x, float y, float w, float h) {
		GameObject g = new GameObject (tag);
		g.transform.position = new Vector3 (x, y, 0.0f);
		g.AddComponent<Collider> ().size = new Vector3 (w, h, 1.0f);
		return g;
	}

	public static void Build () {
		GameObject.all.Clear ();
		new GameObject ("Untagged").AddComponent<GameMgr> ();
		GameObject ball = Box ("BALL", 0.0f, 0.0f, 0.5f, 0.5f);
		ball.AddComponent<Rigidbody> ();
		ball.AddComponent<BallCtrl> ();
		Box ("PLAYER1", 0.0f, -3.0f, 3.0f, 1.0f).AddComponent<PlayerCtrl> ();
		Box ("PLAYER2", 0.0f, 13.0f, 3.0f, 1.0f).AddComponent<Player2Ctrl> ();
		Box ("WALL", 9.0f, 5.0f, 1.0f, 30.0f);
		Box ("WALL", -9.0f, 5.0f, 1.0f, 30.0f);
	}

	public static void Main () {
		Build ();
		string line;
		while (!Application.quit && (line = Console.ReadLine ()) != null) {
			int frames = 1;
			string bad = null;
			Input.keys.Clear ();
			foreach (string w in line.Split (' ', StringSplitOptions.RemoveEmptyEntries)) {
				if (int.TryParse (w, out int n)) {
					frames = n;
				} else if (Enum.TryParse (w, true, out KeyCode k) && Enum.IsDefined (k)) {
					Input.keys.Add (k);
				} else {
					bad = w;
				}
			}
			if (bad != null) {
				Console.WriteLine ("not a KeyCode: " + bad);
				continue;
			}
			for (int i = 0; i < frames && !Application.quit; i++) Engine.Frame ();
			Console.WriteLine ("ball " + GameObject.FindGameObjectWithTag ("BALL").transform.position
				+ " player1 " + GameObject.FindGameObjectWithTag ("PLAYER1").transform.position
				+ " player2 " + GameObject.FindGameObjectWithTag ("PLAYER2").transform.position);
			Console.WriteLine (string.Join (" | ", GUI.labels));
		}
	}
}
