using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class JobTests : IDisposable
{
	public JobTests()
	{
		GameObject.all.Clear();
		Application.isEditor = false;
		Screen.width = 1024;
		Screen.height = 768;
	}

	/// <summary>
	/// Lets UDPReceive2 close its socket, so the next test can bind port 5550 again.
	/// </summary>
	public void Dispose() { Program.Send("OnApplicationQuit"); }

	static void Frames(int empty, params string[] lines)
	{
		foreach (string line in lines)
			Program.Frame(line);
		for (int i = 0; i < empty; i++)
			Program.Frame("");
	}

	static GameObject Started(int layout)
	{
		GameObject player = Program.Player(layout);
		Program.Send("Start");
		return player;
	}

	[Fact]
	public void TapWalksToTheGroundPointAndATapAboveTheHorizonKeepsTheTarget()
	{
		GameObject player = Started(99);
		// Camera at height 2, field of view 60, 1024×768: y 100 gives ray direction (0, -0.427,
		// 1), meeting the ground at z ≈ 4.68, inside the asserted range; y 700 gives +0.475,
		// pointing up, so Raycast misses.
		Frames(40, "began 0 512 100", "ended 0 512 100", "", "began 0 512 700", "ended 0 512 700");
		Assert.InRange(player.transform.position.z, 4.55f, 4.85f);
	}

	[Fact]
	public void DragTurnsAndTiltsWithoutWalking()
	{
		GameObject player = Started(99);
		Frames(1, "began 0 500 300", "moved 0 520 320", "moved 0 540 340", "ended 0 540 340");
		Assert.InRange(player.transform.rotation.eulerAngles.y, 350, 359);
		Assert.InRange(player.GetComponentInChildren<Camera>().transform.localRotation.eulerAngles.x, 1, 10);
		Assert.Equal(0, player.transform.position.magnitude, 3);
	}

	[Fact]
	public void MenuAreasOfLayout0StopWalkingAndSwallowTheTouch()
	{
		Screen.width = 1280;
		Screen.height = 800;
		GameObject player = Started(0);
		Frames(10, "began 0 512 100", "ended 0 512 100", "", "began 0 1100 300", "ended 0 1100 300");
		Assert.InRange(player.transform.position.z, 0.1f, 0.7f);
	}

	[Fact]
	public void JumpOnTheGroundRisesAndGravityBringsThePlayerBack()
	{
		GameObject player = Started(99);
		Frames(10, "jump");
		Assert.InRange(player.transform.position.y, 1, 2);
		Frames(40);
		Assert.Equal(0, player.transform.position.y);
	}

	[Fact]
	public void InTheEditorMouseButton0StandsInForFinger0()
	{
		Application.isEditor = true;
		GameObject player = Started(99);
		// The blank frame keeps the button held, since Frame does not clear mouseButton.
		Frames(40, "began 0 512 100", "", "ended 0 512 100");
		Assert.InRange(player.transform.position.z, 4.55f, 4.85f);
	}

	// The receiver binds on its own thread.
	static void Datagram(int port, byte[] data, Func<bool> arrived)
	{
		// Resends every 50 ms, up to 100 times, until arrived holds, as datagrams sent before the
		// bind are lost; the final check fails after about five seconds.
		using (UdpClient sender = new UdpClient())
			for (int i = 0; i < 100 && !arrived(); i++)
			{
				sender.Send(data, data.Length, "127.0.0.1", port);
				Thread.Sleep(50);
			}
		Assert.True(arrived());
	}

	static byte[] Pose(params double[] values)
	{
		byte[] data = new byte[48];
		// Copies the doubles in machine byte order, little-endian on common hardware, as the
		// receiver reads them; fewer than six values throws.
		Buffer.BlockCopy(values, 0, data, 0, 48);
		return data;
	}

	[Fact]
	public void HeadFollowsThePoseAndABadDatagramDoesNotStopTheReceiver()
	{
		GameObject head = Program.Head();
		Program.Send("Start");
		UDPReceive2 pose = GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<UDPReceive2>();
		Datagram(5550, Pose(0, 0, 0, 0, 0, 1), () => pose.roll == 1);
		// Five bytes make BitConverter throw in the receiver; arrived is always true, so it is
		// sent once, and the next datagram getting through shows the loop survived.
		Datagram(5550, new byte[5], () => true);
		Datagram(5550, Pose(0.1, -0.05, 0.9, 0, 20, -10), () => pose.pitch == 20);
		Frames(20);
		Vector3 p = head.transform.position;
		Assert.True(p.x > 0 && p.y < 0 && p.z < 0, p.ToString());
		Assert.InRange(head.GetComponentInChildren<Roll>().transform.localRotation.eulerAngles.z, 350, 358);
		Assert.InRange(head.GetComponentInChildren<Pitch>().transform.localRotation.eulerAngles.x, 340, 355);
	}

	static void Command(UDPReceive receiver, string text)
	{
		// Waits until the receiver's log ends with this command, then runs one frame so anything
		// left for Update is applied.
		Datagram(8051, Encoding.UTF8.GetBytes(text), () => receiver.allReceivedCommands.EndsWith(text + "\n"));
		Frames(1);
	}

	[Fact]
	public void PosRotpAndRotcMoveAndTurnThePlayerAndItsCamera()
	{
		GameObject player = Program.Player(99);
		UDPReceive receiver = Program.Remote(player, new GameObject("Head"));
		Program.Send("Start");
		Command(receiver, "pos 3 0 4");
		Assert.Equal("(3.00, 0.00, 4.00)", player.transform.position.ToString());
		Command(receiver, "rotp 0 90 0");
		Assert.Equal(90, player.transform.rotation.eulerAngles.y, 3);
		Command(receiver, "rotc 30 0 0");
		Assert.Equal(30, player.GetComponentInChildren<Camera>().transform.localRotation.eulerAngles.x, 3);
	}

	[Fact]
	public void HideAndShowSetTheTargetActiveOnTheNextFrame()
	{
		GameObject head = new GameObject("Head");
		UDPReceive receiver = Program.Remote(Program.Player(99), head);
		Program.Send("Start");
		Command(receiver, "hide");
		Assert.False(head.activeSelf);
		Command(receiver, "show");
		Assert.True(head.activeSelf);
	}

	[Fact]
	public void TargetLineRunsFromItsObjectToZ200InItsColourAndWidth()
	{
		GameObject line = new GameObject("Line");
		line.transform.position = new Vector3(1, 0, 3);
		line.AddComponent<TargetLine>();
		Program.Send("Start");
		LineRenderer renderer = line.GetComponentInChildren<LineRenderer>();
		Assert.Equal("(1.00, 0.00, 3.00) (1.00, 0.00, 200.00)", string.Join(" ", renderer.positions));
		Assert.Equal(0.2f, renderer.startWidth);
		Assert.Equal(Color.blue, renderer.startColor);
	}

	[Fact]
	public void RandomMatchmakerCreatesANamedRoomAndLogsEachStateOnce()
	{
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		new GameObject("Network").AddComponent<RandomMatchmaker>();
		Program.Send("Start");
		Frames(2);
		Console.SetOut(stdout);
		Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
		// Exactly one room under version 0.1, whose name must parse as a Guid, the name CreateRoom
		// makes when given null.
		Guid.Parse(Assert.Single(PhotonNetwork.rooms["0.1"]));
		// Label prints only on change, so two frames in the same state give one line.
		Assert.Equal("Joined\n", output.ToString());
	}
}
