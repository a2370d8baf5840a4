// The host: does the engine's part. It builds the two scenes from the scripts, as the engine
// would load them, and turns typed commands into input, contacts and messages.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Reads one command per line until input ends or Application.hasQuit is set; hasQuit is
	/// checked before ReadLine, so after a quit the loop stops without waiting for another line.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		// Must be set before Engine.Start, because Start loads the first level at once through
		// this delegate.
		Engine.BuildScene = BuildScene;
		// A fresh frame with no hands, so hands set by an earlier run, such as a previous test, do
		// not carry over; Engine.Start does not touch the Leap state.
		Leap.Controller.current = new Leap.Frame();
		Engine.Start("DrunkStart");
	}

	/// <summary>
	/// The engine calls this on every load, including reloads through Application.LoadLevel, and
	/// any name other than DrunkStart builds the game scene. The camera is made first in both
	/// scenes, so Camera.main, which returns the first live Camera in Engine.objects, is this one.
	/// </summary>
	public static void BuildScene(string level)
	{
		var camera = Make("Main Camera", 0, 2, -10, typeof(Camera));
		if (level == "DrunkStart")
		{
			Make("StartScreen", 0, 0, 0, typeof(StartScreen));
			return;
		}
		camera.AddComponent<MotionBlur>();
		var carl = Carl();
		Body("Neck");
		var wobble = Body("Hips").AddComponent<DrunkWobble>();
		wobble.wobbleMaxStrength = 5;
		wobble.wobbleChance = 0.9f;
		// Each foot is parented to its leg, so switching a leg inactive also takes its foot out of
		// the frame loop through activeInHierarchy. Only the left foot gets the audio pair.
		foreach (var side in new[] { "Left", "Right" })
		{
			var leg = Body(side + "Leg");
			leg.AddComponent<LimbController2>();
			var foot = Body(side + "Foot");
			foot.transform.parent = leg.transform;
			foot.AddComponent<Collider>();
			foot.AddComponent<StompController>();
			if (side == "Left")
			{
				foot.AddComponent<AudioSource>();
				foot.AddComponent<PlayAudioOnCollision>().playOnImpact = new AudioClip { name = "Stomp" };
			}
		}
		Make("Ground", 0, 0, 0, typeof(Collider));
		Make("Car", 5, 0, 0, typeof(Collider));
		Make("Billboard", 0, 3, 0, typeof(BillboardScript));
		Make("CarlFollower", 0, 0, 0, typeof(UpdateCarl)).GetComponent<UpdateCarl>().DrunkCarl = carl;
		Make("Head", 0, 2, 0, typeof(UpdateRotation));
		Make("OVRCameraRig", 0, 2, 0, typeof(OVRCameraRig));
		var player = Make("Player", 0, 1, -5, typeof(LeapCharacterController));
		var pivot = Make("CameraPivot", 0, 2, -5);
		// In this engine a parent links only activeness; the pivot keeps its own position and
		// rotation.
		pivot.transform.parent = player.transform;
		player.GetComponent<LeapCharacterController>().cameraPivot = pivot.transform;
		// A prefab is an asset: it stays out of the scene.
		var prefab = Carl();
		// Destroy only removes it from Engine.objects, so it gets no frame callbacks, yet
		// Instantiate can still copy its components.
		UnityEngine.Object.Destroy(prefab);
		Make("GameController", 0, 0, 0, typeof(GameController)).GetComponent<GameController>().CharacterPrefab = prefab;
	}

	/// <summary>
	/// Called twice, once for the scene and once for the prefab; both are named DrunkCarl, but only
	/// the scene copy stays in Engine.objects, so lookups by name find that one.
	/// </summary>
	static GameObject Carl()
	{
		var carl = Make("DrunkCarl", 0, 1, 0, typeof(CharController), typeof(Carsmash));
		carl.GetComponent<CharController>().PlayerSpeed = 2;
		return carl;
	}

	static GameObject Body(string name)
	{
		var body = Make(name, 0, 1, 0, typeof(Rigidbody));
		body.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		return body;
	}

	/// <summary>
	/// Components are added after the Transform in the order given; RequireComponent attributes may
	/// add others first.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, params Type[] components)
	{
		var made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		foreach (var type in components) made.AddComponent(type);
		return made;
	}

	// Every command but show runs one frame; wait, as many as its seconds take.
	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line runs no frame.
		if (words.Length == 0) return;
		switch (words[0])
		{
			// The only command that returns before Engine.Frame.
			case "show": Show(Named(string.Join(" ", words.Skip(1)))); return;
			// The engine clears the down and up sets at the end of each frame, so a press lasts
			// one frame; axis values stay until they are changed.
			case "press": Input.down.Add(words[1]); break;
			case "release": Input.up.Add(words[1]); break;
			case "axis": Input.axes[words[1]] = Number(words[2]); break;
			case "hand": Hand(words.Skip(1).Select(Number).ToArray()); break;
			case "touch":
				// Only the first named object gets the two contact messages; the second object is
				// only the source of the collider.
				var other = Named(words[2]).collider;
				Named(words[1]).SendMessage("OnTriggerEnter", other);
				Named(words[1]).SendMessage("OnCollisionEnter", new Collision { collider = other });
				break;
			// An optional third word names the object passed as the argument; otherwise the
			// argument is null.
			case "send": Named(words[1]).SendMessage(words[2], words.Length > 3 ? Named(words[3]) : null); break;
			case "wait":
				// The loop runs one frame fewer than the count because the Engine.Frame after the
				// switch adds the last frame. For example, wait 0.2 gives Math.Round(10) = 10, so
				// 9 frames run here and 1 after; wait 0.02 gives 1, so none run here.
				for (int frames = (int)Math.Round(Number(words[1]) * 50); frames > 1; frames--) Engine.Frame();
				break;
		}
		Engine.Frame();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any locale.
	/// </summary>
	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	// Inactive objects too, so that show can tell of them.
	static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

	/// <summary>
	/// Exactly ten numbers make one hand: the palm position, the palm normal, the direction and
	/// then the finger count. Any other count, such as a bare "hand" command, leaves the frame with
	/// no hands.
	/// </summary>
	static void Hand(float[] v)
	{
		var hands = Leap.Controller.current.Hands;
		hands.Clear();
		if (v.Length == 10)
			hands.Add(new Leap.Hand {
				PalmPosition = new Leap.Vector(v[0], v[1], v[2]),
				PalmNormal = new Leap.Vector(v[3], v[4], v[5]),
				Direction = new Leap.Vector(v[6], v[7], v[8]),
				Fingers = new Leap.FingerList { Count = (int)v[9] } });
	}

	/// <summary>
	/// Prints every public field of each component, starting with the Transform.
	/// </summary>
	static void Show(GameObject shown)
	{
		Console.WriteLine(shown.name + (shown.active ? " (active)" : " (inactive)"));
		foreach (var c in shown.components)
			foreach (var field in c.GetType().GetFields())
				Console.WriteLine($"  {c.GetType().Name}.{field.Name} = {field.GetValue(c)}");
	}
}
