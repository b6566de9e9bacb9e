using UnityEngine;

/// <summary>
/// Moves the player with the move stick along its forward and right, and stops 0.4 units before
/// a solid collider in the direction of travel. The look stick turns the player about Y by
/// x * rotationSpeed.x degrees a second and tilts the camera pivot by y * rotationSpeed.y, up to
/// tiltLimit degrees either way. Both sticks are shaped by the curves of the "Curves" object.
/// </summary>
public class MyFirstPersonController : MonoBehaviour
{
	public Vector2 rotationSpeed;
	public SWJoystick moveJoystick;
	public SWJoystick lookJoystick;
	public Transform cameraPivot;
	public float speed = 3f;
	public float tiltLimit = 60f;

	private AnimationCurve moveCurve;
	private AnimationCurve rotationCurve;
	private float pitch = 0f;
	private RaycastHit hit;

	void Start()
	{
		MyCurves curves = GameObject.Find("Curves").GetComponent<MyCurves>();
		moveCurve = curves.GetMoveCurve();
		rotationCurve = curves.GetRotationCurve();
	}

	void Update()
	{
		// Outside the maze scene there is no MazeBuilder, so the player can always move there.
		if(MazeBuilder.instance != null && (MazeBuilder.instance.pause || MazeBuilder.instance.gameOver))
			return;

		Vector2 move = moveJoystick.position;
		move.x = moveCurve.Evaluate(move.x);
		move.y = moveCurve.Evaluate(move.y);
		if(move != Vector2.zero)
		{
			Vector3 movement = transform.forward * move.y + transform.right * move.x;
			movement.y = 0;
			float step = movement.magnitude * speed * Time.deltaTime;
			if(step > 0)
			{
				Vector3 direction = movement.normalized;
				// The ray looks 0.4 units past the step, so the player stays at least 0.4 units
				// in front of a wall or a closed door and never passes through it.
				if(Physics.Raycast(transform.position, direction, out hit, step + 0.4f))
				{
					step = hit.distance - 0.4f;
					if(step < 0)
						step = 0;
				}
				transform.position += direction * step;
			}
		}

		Vector2 look = lookJoystick.position;
		look.x = rotationCurve.Evaluate(look.x);
		look.y = rotationCurve.Evaluate(look.y);
		transform.Rotate(new Vector3(0, look.x * rotationSpeed.x * Time.deltaTime, 0));

		// A positive pitch looks down, so pushing the stick up lowers it.
		pitch -= look.y * rotationSpeed.y * Time.deltaTime;
		if(pitch > tiltLimit)
			pitch = tiltLimit;
		else if(pitch < -tiltLimit)
			pitch = -tiltLimit;
		cameraPivot.localRotation = Quaternion.Euler(pitch, 0, 0);
	}
}
