// The host's part: builds the scene that the engine would load and runs its frames.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Layout 99 unless --layout N is given; each option takes its values through ++i, so a
		// missing value throws IndexOutOfRangeException.
		int layout = 99;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--layout")
				layout = int.Parse(args[++i]);
			else if (args[i] == "--screen")
			{
				// Width then height, set before the scene is built.
				Screen.width = int.Parse(args[++i]);
				Screen.height = int.Parse(args[++i]);
			}
			else if (args[i] == "--editor")
				Application.isEditor = true;
		GameObject head = Head();
		GameObject player = Player(layout);
		// Comes after Player because it looks up the player's Camera child.
		Remote(player, head);
		GameObject line = new GameObject("Line");
		line.transform.position = new Vector3(1, 0, 3);
		line.AddComponent<TargetLine>();
		new GameObject("Network").AddComponent<RandomMatchmaker>();

		// Start once and one OnGUI before any frame, so the line's renderer is printed only after
		// Start has run.
		Send("Start");
		Send("OnGUI");
		LineRenderer renderer = line.GetComponentInChildren<LineRenderer>();
		Console.WriteLine("line {0} -> {1}, width {2}, colour {3}",
			renderer.positions[0], renderer.positions[1], renderer.startWidth, renderer.startColor);
		Transform camera = player.GetComponentInChildren<Camera>().transform;
		string text;
		// Each input line is one frame, numbered from 1, until end of input gives null.
		for (int frame = 1; (text = Console.ReadLine()) != null; frame++)
		{
			Frame(text);
			Console.WriteLine("frame {0}: player {1} yaw {2:F1}, camera pitch {3:F1}, head {4} roll {5:F1} pitch {6:F1} active {7}",
				frame, player.transform.position, player.transform.rotation.eulerAngles.y,
				camera.localRotation.eulerAngles.x, head.transform.position,
				head.GetComponentInChildren<Roll>().transform.localRotation.eulerAngles.z,
				head.GetComponentInChildren<Pitch>().transform.localRotation.eulerAngles.x, head.activeSelf);
		}
		Send("OnApplicationQuit");
	}

	/// <summary>
	/// The tagged controller carries the pose receiver under its FaceAPI child; the head is a chain
	/// Head, Roll, Pitch, so Pitch's world rotation composes Roll's with its own.
	/// </summary>
	public static GameObject Head()
	{
		GameObject controller = new GameObject("GameController");
		controller.tag = "GameController";
		Child(controller, "FaceAPI").AddComponent<UDPReceive2>();
		GameObject head = new GameObject("Head");
		head.AddComponent<Translation>();
		GameObject roll = Child(head, "Roll");
		roll.AddComponent<Roll>();
		Child(roll, "Pitch").AddComponent<Pitch>();
		return head;
	}

	public static GameObject Player(int layout)
	{
		GameObject player = new GameObject("Player");
		EpicCitadelControl2 control = player.AddComponent<EpicCitadelControl2>();
		control.characterController = player.AddComponent<CharacterController>();
		GameObject camera = Child(player, "Camera");
		// Camera 2 units above the player's origin, the height that tap rays start from.
		camera.transform.localPosition = new Vector3(0, 2, 0);
		control.ownTransform = player.transform;
		control.cameraTransform = camera.transform;
		control._camera = camera.AddComponent<Camera>();
		control.layoutIdx = layout;
		return player;
	}

	public static UDPReceive Remote(GameObject player, GameObject head)
	{
		GameObject remote = new GameObject("Remote");
		UDPReceive receiver = remote.AddComponent<UDPReceive>();
		receiver.jscommands = remote.AddComponent<JSCommands>();
		receiver.jscommands.ownTransform = player.transform;
		receiver.jscommands.cameraTransform = player.GetComponentInChildren<Camera>().transform;
		receiver.cscommands = remote.AddComponent<CSCommands>();
		receiver.cscommands.target = head;
		return receiver;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// To every active object of the scene.
	public static void Send(string message)
	{
		// Copies the list first, since a handler may create objects during the loop; only each
		// object's own activeSelf is checked, so children of a hidden object still get messages.
		foreach (GameObject o in GameObject.all.ToArray())
			if (o.activeSelf)
				o.SendMessage(message);
	}

	// One line of input: see README.
	public static void Frame(string line)
	{
		// Null separators split on any whitespace, and empty entries are dropped.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Touches, the press edge and held buttons last one frame; mouseButton and mousePosition
		// are not reset, so in the editor a blank line keeps the button held.
		Input.touches = new Touch[0];
		Input.mouseButtonDown = false;
		Input.heldButtons.Clear();
		if (line.Trim() == "jump")
			Input.heldButtons.Add("Jump");
		else if (words.Length == 4)
		{
			// A touch line is phase, finger, x, y with the phase case-insensitive: "began 0 512
			// 100" gives finger 0 starting at (512, 100).
			TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[0], true);
			Vector2 position = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
			Input.mouseButtonDown = Application.isEditor && phase == TouchPhase.Began;
			if (Application.isEditor)
			{
				// Began and Moved hold the button; Ended and Canceled release it.
				Input.mouseButton = phase < TouchPhase.Ended;
				Input.mousePosition = position;
			}
			else
				Input.touches = new[] { new Touch { fingerId = int.Parse(words[1]), position = position, phase = phase } };
		}
		// Fixed step: 50 frames make one simulated second.
		Time.deltaTime = 0.02f;
		Send("Update");
		Send("OnGUI");
	}
}
