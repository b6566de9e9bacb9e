using UnityEngine;

/// <summary>
/// Small helpers the scene builders use to make objects the way a scene file holds them.
/// </summary>
public static class Make
{
	/// <summary>
	/// A new object under parent (or at the root) at the given local position.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Obj(string name, GameObject parent)
	{
		return Obj(name, parent, Vector3.zero);
	}

	/// <summary>
	/// The player: a "Character" box with a Rigidbody, the main camera on its pivot, and the
	/// MyFirstPersonController that the sticks drive.
	/// </summary>
	public static GameObject Player(Vector3 position, SWJoystick left, SWJoystick right, out GameObject cam)
	{
		GameObject player = Obj("Player", null, position);
		player.tag = "Character";
		Box(player, Vector3.zero, new Vector3(0.6f, 1.8f, 0.6f));
		player.AddComponent<Rigidbody>();
		GameObject pivot = Obj("cameraPivot", player, new Vector3(0f, 0.6f, 0f));
		cam = Obj("Main Camera", pivot);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 60f;

		MyFirstPersonController controller = player.AddComponent<MyFirstPersonController>();
		controller.moveJoystick = left;
		controller.lookJoystick = right;
		controller.cameraPivot = pivot.transform;
		controller.speed = 3f;
		controller.tiltLimit = 60f;
		return player;
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// MeshFilter and MeshRenderer, blank art.
	/// </summary>
	public static MeshRenderer Mesh(GameObject go)
	{
		go.AddComponent<MeshFilter>();
		return go.AddComponent<MeshRenderer>();
	}

	public static Material Material(Color color)
	{
		Material mat = new Material(Shader.Find("Diffuse"));
		mat.color = color;
		return mat;
	}

	public static AudioClip Clip(string name, float length)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static AudioSource Audio(GameObject go, float volume = 1f)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.volume = volume;
		return source;
	}

	public static AnimationClip Anim(string name, float length, bool loop = false)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		return clip;
	}

	public static Animation Animation(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach(AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		return animation;
	}

	/// <summary>
	/// A clip that turns the child at path about Y from one angle to another over its length.
	/// </summary>
	public static AnimationClip Swing(string name, string path, float length, float from, float to)
	{
		AnimationClip clip = Anim(name, length);
		clip.SetCurve(path, typeof(Transform), "localEulerAngles.y", new AnimationCurve(new Keyframe(0f, from), new Keyframe(length, to)));
		return clip;
	}

	public static T Control<T>(string name, GameObject parent, Vector3 localPosition) where T : Component
	{
		return Obj(name, parent, localPosition).AddComponent<T>();
	}

	public static UIButton Button(string name, GameObject parent, Vector3 localPosition)
	{
		UIButton button = Control<UIButton>(name, parent, localPosition);
		button.width = 1.6f;
		button.height = 0.5f;
		return button;
	}

	public static UIStateToggleBtn Toggle(string name, GameObject parent, Vector3 localPosition, params string[] states)
	{
		UIStateToggleBtn toggle = Control<UIStateToggleBtn>(name, parent, localPosition);
		toggle.stateNames = states;
		toggle.width = 0.6f;
		toggle.height = 0.6f;
		return toggle;
	}

	public static SpriteText Text(string name, GameObject parent, Vector3 localPosition)
	{
		return Control<SpriteText>(name, parent, localPosition);
	}

	public static SimpleSprite Sprite(string name, GameObject parent, Vector3 localPosition, float width, float height)
	{
		SimpleSprite sprite = Control<SimpleSprite>(name, parent, localPosition);
		sprite.width = width;
		sprite.height = height;
		sprite.color = Color.white;
		return sprite;
	}

	/// <summary>
	/// The orthographic camera that draws the 2D controls: 0.01 units a pixel on a 640 high screen.
	/// </summary>
	public static Camera UICamera(string tag)
	{
		GameObject go = Obj("UICamera", null, new Vector3(0f, 0f, -10f));
		go.tag = tag;
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 3.2f;
		return cam;
	}

	/// <summary>
	/// The look-up object that both character scripts and the controller read their curves from.
	/// </summary>
	public static MyCurves Curves()
	{
		return new GameObject("Curves").AddComponent<MyCurves>();
	}

	/// <summary>
	/// The recording listener lives in the start scene and is kept across loads; a scene started on
	/// its own gets one here.
	/// </summary>
	public static void EveryplayListenerIfMissing()
	{
		if(EveryplayListener.instance == null)
			new GameObject("EveryplayListener").AddComponent<EveryplayListener>();
	}

	/// <summary>
	/// Two on-screen sticks under one object: joystick (move, bottom left) and joyStick2 (look,
	/// bottom right).
	/// </summary>
	public static GameObject Joysticks(Camera uiCamera, UIButton[] ignore, out SWJoystick left, out SWJoystick right)
	{
		GameObject root = Obj("joysticks", null, new Vector3(0f, 0f, 1f));
		left = Stick("joystick", root, uiCamera, ignore, SWJoystick.JoystickPosition.BOTTOM_LEFT);
		right = Stick("joyStick2", root, uiCamera, ignore, SWJoystick.JoystickPosition.BOTTOM_RIGHT);
		return root;
	}

	static SWJoystick Stick(string name, GameObject parent, Camera uiCamera, UIButton[] ignore, SWJoystick.JoystickPosition side)
	{
		GameObject go = Obj(name, parent);
		// A 1.4 unit base at 0.01 units a pixel gives a radius of 70 pixels.
		SimpleSprite baseGraphic = Sprite("baseGraphic", go, Vector3.zero, 1.4f, 1.4f);
		SimpleSprite joystickGraphic = Sprite("joystickGraphic", go, new Vector3(0f, 0f, -0.1f), 0.7f, 0.7f);
		SWJoystick stick = go.AddComponent<SWJoystick>();
		stick.renderCamera = uiCamera;
		stick.baseGraphic = baseGraphic;
		stick.joystickGraphic = joystickGraphic;
		stick.joystickPosition = side;
		stick.touchRect = new Rect(0f, 0f, 220f, 130f);
		stick.ignoreTouchOnButtons = ignore;
		return stick;
	}
}
