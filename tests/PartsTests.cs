using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The bar meshes and the small parts. Parts that no scene holds are put on new
/// objects after Play.Begin, where AddComponent wakes them at once and Start runs on the next frame.
/// </summary>
public class PartsTests
{
	internal static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static Mesh MeshOf(Component c)
	{
		return c.GetComponent<MeshFilter>().mesh;
	}

	static void Send(UIButton b, params POINTER_INFO.INPUT_EVENT[] events)
	{
		foreach(POINTER_INFO.INPUT_EVENT e in events)
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = e;
			b.OnInput(ref ptr);
		}
	}

	// Bar meshes
	[Fact]
	public void FlashlightBarShrinksWithTheEnergy()
	{
		MazeBuilder m = Play.ToMaze();
		CharacterScript c = m.characterScript;
		Driver.Wait(4f);
		Assert.True(c.flashlightEnergie < 100f);
		Vector3[] v = MeshOf(c.flashlightBar).vertices;
		Assert.Equal(new Vector3(0f, 0.2f, 0f), v[1]);
		Assert.Equal(1.5f * c.flashlightEnergie / 100f, v[2].x, 4);
		Assert.Equal(v[2].x, v[3].x);
		Assert.Equal(new[] { 0, 1, 3, 0, 3, 2 }, MeshOf(c.flashlightBar).triangles);
		Play.NoErrors();
	}

	// The level is clamped to 0..100, the tint follows it, uvs are kept or cut.
	[Fact]
	public void HealthbarClampsItsLevelAndTints()
	{
		Play.Begin();
		Healthbar bar = new GameObject("bar").AddComponent<Healthbar>();
		Assert.Equal(10f, MeshOf(bar).vertices[2].x);
		bar._material = Make.Material(Color.white);
		bar.Level = 150f;
		Assert.Equal(100f, bar.Level);
		Assert.Equal(10f, MeshOf(bar).vertices[2].x);
		Assert.Equal(Color.white, bar.GetComponent<MeshRenderer>().material.color);
		bar.Level = -5f;
		Assert.Equal(0f, bar.Level);
		Assert.Equal(0f, MeshOf(bar).vertices[3].x);

		bar.Length = 4f;
		bar.ChangeColor = true;
		bar.Level = 25f;
		Assert.Equal(1f, MeshOf(bar).vertices[2].x);
		Assert.Equal(Color.Lerp(Color.green, Color.red, 0.25f), bar.GetComponent<MeshRenderer>().material.color);
		// New tint colours through the properties; each rebuild's copy of the material replaces
		// the last one.
		Material tinted = bar.GetComponent<MeshRenderer>().material;
		bar.Color0 = Color.gray;
		bar.Color1 = Color.black;
		Assert.Equal(Color.Lerp(Color.gray, Color.black, 0.25f), bar.GetComponent<MeshRenderer>().material.color);
		Driver.Step();
		Assert.True(tinted == null);
		Assert.Equal(1f, MeshOf(bar).uv[2].x);
		bar.KeepUVs = false;
		Assert.Equal(0.25f, MeshOf(bar).uv[3].x);
	}

	// The ring's vertex pairs sweep _maxDegrees * level / 100; segments shrink with the
	// level unless kept.
	[Fact]
	public void HealthbarCircleSweepsItsRing()
	{
		Play.Begin();
		Healthbar_Circle ring = new GameObject("ring").AddComponent<Healthbar_Circle>();
		Assert.Equal(102, MeshOf(ring).vertices.Length);
		Assert.Equal(300, MeshOf(ring).triangles.Length);
		ring.Level = 50f;
		Vector3[] v = MeshOf(ring).vertices;
		Assert.Equal(new Vector3(0f, 10f, 0f), v[0]);
		Assert.Equal(new Vector3(0f, 13f, 0f), v[1]);
		Assert.Equal(-10f, v[100].y, 3);
		Assert.Equal(-13f, v[101].y, 3);
		Assert.Equal(-10f, v[50].x, 3);

		ring.KeepSegments = false;
		Assert.Equal(25 * 2 + 2, MeshOf(ring).vertices.Length);
		Assert.Equal(new[] { 48, 49, 51, 48, 51, 50 }, MeshOf(ring).triangles.Skip(144));
		ring.Level = 30f;
		Assert.Equal(15 * 2 + 2, MeshOf(ring).vertices.Length);
		ring.Level = 0f;
		Assert.Equal(4, MeshOf(ring).vertices.Length);
		ring.KeepSegments = true;
		ring.Segments = 0;
		Assert.Equal(1, ring.Segments);
		ring.MaxDegrees = 400f;
		Assert.Equal(360f, ring.MaxDegrees);

		ring.ChangeColor = true;
		Material tinted = ring.GetComponent<MeshRenderer>().material;
		ring.Color0 = Color.gray;
		ring.Color1 = Color.black;
		ring.Level = 50f;
		Assert.Equal(Color.Lerp(Color.gray, Color.black, 0.5f), ring.GetComponent<MeshRenderer>().material.color);
		Driver.Step();
		Assert.True(tinted == null);
	}

	// Small parts in the maze on a 4:3 screen: the buttons placed at fractions of the view,
	// the curves the controller walks and turns by, and the blood of a bat hit that goes after
	// 2 s of unpaused play.
	[Fact]
	public void PlacedButtonsCurvesAndTimedBlood()
	{
		Play.Begin();
		Screen.width = 1024;
		Screen.height = 768;
		Driver.Wait(3.1f);
		Driver.Tap("playBugModeButton");
		Driver.Wait(6.2f);
		MazeBuilder m = MazeBuilder.instance;
		float w = 6.4f * 4f / 3f;
		Vector3 punsh = m.characterScript.punshButton.transform.position;
		Assert.Equal(-w / 2f + w * 0.95f, punsh.x, 3);
		Assert.Equal(-3.2f + 6.4f * 0.56f, punsh.y, 3);
		Assert.Equal(-3.2f + 6.4f * 0.43f, m.characterScript.openButton.transform.position.y, 3);

		MyCurves curves = GameObject.Find("Curves").GetComponent<MyCurves>();
		MyFirstPersonController controller = m.player.GetComponent<MyFirstPersonController>();
		Assert.Same(curves.linearMove, Field<AnimationCurve>(controller, "moveCurve"));
		Assert.Same(curves.acceleratedRotation, Field<AnimationCurve>(controller, "rotationCurve"));

		Bug bug = m.bugs[3].GetComponent<Bug>();
		Transform cam = m.characterScript.cameraTransform;
		bug.transform.position = new Vector3(cam.position.x, 0f, cam.position.z) + new Vector3(cam.forward.x, 0f, cam.forward.z).normalized * 1.5f;
		Driver.Tap("punshButton");
		GameObject blood = GameObject.Find("bloodEffect(Clone)");
		Assert.NotNull(blood);
		Driver.KeyEscape();
		Driver.Wait(3f);
		Assert.True(blood != null);
		Driver.Tap("continueButton");
		Driver.Wait(1.8f);
		Assert.True(blood != null);
		Driver.Wait(0.3f);
		Assert.True(blood == null);
		Play.NoErrors();
	}

	// Placement from the main camera or a given one, the frame counter, and timed
	// destruction of an object or of one component.
	[Fact]
	public void PlacementCounterAndTimedDestruction()
	{
		Play.Begin();
		GameObject camera = Make.Obj("cam", null, new Vector3(1f, 1f, -10f));
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 2f;
		MyScreenPlacement own = Make.Control<MyScreenPlacement>("own", null, new Vector3(0f, 0f, 3f));
		own.cam = cam;
		own.x = 0.25f;
		own.y = 0.75f;
		MyScreenPlacement main = Make.Control<MyScreenPlacement>("main", null, Vector3.zero);
		main.x = 1f;
		FPSCounter counter = new GameObject("fps").AddComponent<FPSCounter>();
		Driver.Step();
		Assert.Equal(new Vector3(-0.5f, 2f, 3f), own.transform.position);
		Assert.Equal(new Vector3(4.8f, -3.2f, 0f), main.transform.position);
		Assert.Equal(30, Field<int>(counter, "fps"));

		DestroyThisTimed whole = new GameObject("whole").AddComponent<DestroyThisTimed>();
		whole.time = 1f;
		GameObject holder = new GameObject("holder");
		DestroyThisTimed part = holder.AddComponent<DestroyThisTimed>();
		part.mode = DestroyThisTimed.DestructionMode.COMPONENT;
		part.component = holder.AddComponent<FPSCounter>();
		part.time = 1f;
		Driver.Wait(0.9f);
		Assert.True(whole != null && part != null && part.component != null);
		Driver.Wait(0.2f);
		Assert.True(whole == null && GameObject.Find("whole") == null);
		Assert.True(part == null && holder.GetComponent<FPSCounter>() == null);
		Assert.True(holder != null);
	}

	// The flashlight wobble runs on tweens, one after another, until it is destroyed.
	[Fact]
	public void FlashlightWobblesUntilDestroyed()
	{
		Play.Begin();
		GameObject light = Make.Obj("light", null, new Vector3(0.2f, -0.2f, 1f));
		light.AddComponent<Light>();
		FlashlightMovement wobble = light.AddComponent<FlashlightMovement>();
		float[] xs = new float[90];
		for(int i = 0; i < xs.Length; i++)
		{
			Driver.Step();
			xs[i] = wobble.xPos;
			Assert.InRange(wobble.xPos, 0.2f - 0.5f, 0.2f + 0.5f);
			Assert.InRange(wobble.yPos, -0.2f - 0.5f, -0.2f + 0.5f);
		}
		// Update moves the light to the values of the frame before or this one, at its own z.
		Assert.Contains(light.transform.localPosition.x, xs.Skip(88));
		Assert.Equal(1f, light.transform.localPosition.z);
		// Tweens last at most 1 s: the last second still moves, so later tweens followed.
		Assert.True(xs.Skip(60).Distinct().Count() > 20);
		Assert.True(xs.Take(30).Distinct().Count() > 20);

		UnityEngine.Object.Destroy(wobble);
		Driver.Step();
		float x = wobble.xPos, y = wobble.yPos;
		Driver.Wait(1f);
		Assert.Equal(x, wobble.xPos);
		Assert.Equal(y, wobble.yPos);
	}

	// The web link opens only when online and copies its URL only from a web link with
	// Settings; the action button sets the ray unless disabled.
	[Fact]
	public void WebLinkAndActionButtons()
	{
		Play.Begin();
		UIBtnWWW link = UIBtnWWW.Create("link", new Vector3(0.5f, 0f, 1f));
		Assert.Equal(new Vector3(0.5f, 0f, 1f), link.transform.position);
		link.URL = "http://a";
		Driver.Tap("link");
		Assert.Equal(new[] { "http://a" }, EngineHost.OpenedUrls);
		try
		{
			Application.internetReachability = NetworkReachability.NotReachable;
			Driver.Tap("link");
			Assert.Single(EngineHost.OpenedUrls);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		UIBtnWWW other = UIBtnWWW.Create("other", Vector3.zero, Quaternion.identity);
		other.URL = "http://b";
		link.Copy(Make.Control<UIButton>("plain", null, Vector3.zero), ControlCopyFlags.Settings);
		link.Copy(other, (ControlCopyFlags)0);
		Assert.Equal("http://a", link.URL);
		link.Copy(other, ControlCopyFlags.Settings);
		Assert.Equal("http://b", link.URL);

		new GameObject("UIManager").AddComponent<UIManager>();
		UIActionBtn action = UIActionBtn.Create("action", new Vector3(0f, 1f, 0f));
		Assert.Equal(new Vector3(0f, 1f, 0f), action.transform.position);
		UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.OFF;
		Driver.Tap("action");
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Momentary, UIManager.instance.RayActive);
		action.repeat = true;
		Send(action, POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.NO_CHANGE);
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Indefinite, UIManager.instance.RayActive);
		Send(action, POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP);
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.OFF, UIManager.instance.RayActive);
		action.repeat = false;
		action.controlIsEnabled = false;
		Driver.Tap("action");
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.OFF, UIManager.instance.RayActive);
	}
}
