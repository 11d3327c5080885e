/*
 * Drives the si scene through Play command strings and checks marker movement, camera following
 * and screenshot saving with xUnit. Each test builds a fresh Play from Si and disposes it with
 * using.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SiTests
{
	static Play Si()
	{
		Play play = new Play();
		// Loads the scene and waits briefly before the tests look up its objects by name.
		play.Run("load si", "wait 0.02");
		return play;
	}
	static Transform Marker { get { return GameObject.Find("Marker").transform; } }

	[Fact]
	public void TheMarkerMovesAlongTheCamerasYawWithoutTilting()
	{
		using Play play = Si();
		play.Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		// One second of full Horizontal input should put the marker near x = 2.
		Assert.Equal(2, Marker.position.x, 1);
		Camera.main.transform.eulerAngles = new Vector3(45, 90, 0);
		GameObject.Find("Main Camera").GetComponent<si_camera>().enabled = false;
		play.Run("axis Vertical 1", "wait 0.5");
		// With yaw 90, half a second of forward input moves the marker from x 2 to about 3, while
		// the 45 degree pitch leaves y at 0 and the marker upright.
		Assert.Equal(3, Marker.position.x, 1);
		Assert.Equal(0, Marker.position.z, 1);
		Assert.Equal(0, Marker.position.y, 3);
		Assert.Equal(new Vector3(0, 90, 0), Marker.eulerAngles);
	}

	[Fact]
	public void TheCameraFollowsBehindAndAboveAndTurnsOnlyWithTheMiddleButton()
	{
		using Play play = Si();
		Transform cam = Camera.main.transform;
		play.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
		Assert.Equal(0, Vector3.Distance(Marker.position + new Vector3(0, 9.485f, -8.485f), cam.position), 2);
		Assert.Equal(45, cam.eulerAngles.x, 2);
		play.Run("axis \"Mouse X\" 2", "axis \"Mouse Y\" 3", "wait 0.1");
		// Mouse axes alone leave yaw at 0. Only after "mouse 2" does yaw reach 10, and pitch stays
		// at 45.
		Assert.Equal(0, cam.eulerAngles.y, 2);
		play.Run("mouse 2");
		Assert.Equal(10, cam.eulerAngles.y, 2);
		Assert.Equal(45, cam.eulerAngles.x, 2);
		play.Run("axis \"Mouse ScrollWheel\" 5", "wait 0.2");
		Assert.Equal(12, Vector3.Distance(cam.position, Marker.position + Vector3.up), 2);
	}

	[Fact]
	public void PrintWritesAPngOfTheScreenAboveTheDataFolder()
	{
		string dir = Directory.CreateTempSubdirectory().FullName, before = Environment.CurrentDirectory;
		// The temp folder is made the current directory, the PNG is read from there, and finally
		// the directory is restored and the folder deleted.
		Environment.CurrentDirectory = dir;
		try
		{
			using Play play = Si();
			play.Run("key Print");
			File.WriteAllText(Path.Combine(dir, "SavedScreen.png"), "old");
			play.Run("key Print");
			byte[] png = File.ReadAllBytes(Path.Combine(dir, "SavedScreen.png"));
			// These eight bytes are the standard PNG signature, so the "old" text must have been
			// replaced by the second print.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
			// Width and height are big-endian 32-bit values in the IHDR chunk, at offsets 16 and
			// 20.
			Assert.Equal(Screen.width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
			Assert.Equal(Screen.height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		}
		finally { Environment.CurrentDirectory = before; Directory.Delete(dir, true); }
	}
}
