/*
 * Makes the object drift randomly around its starting local position. Two independent, endlessly
 * repeating tweens move xPos and yPos. Update copies these into the local position each frame
 * while keeping the original z. OnDestroy kills the tweens targeting this component.
 */
using UnityEngine;

public class FlashlightMovement : MonoBehaviour
{
	Light light;
	public float maxRadius = 0.5f;
	public float minRadius = 0.3f;
	public float maxDuration = 1.0f;
	public float minDuration = 0.3f;
	Vector3 originalPosition = Vector3.zero;
	private float _xPos;
	private float _yPos;
    private Transform _transform;

    /// <summary>
    /// These are properties because the tween sets them by name.
    /// </summary>
    public float xPos
    {
        get { return _xPos; }
        set { _xPos = value; }
    }

    public float yPos
    {
        get { return _yPos; }
        set { _yPos = value; }
    }

    void Awake()
    {
        _transform = transform;
        originalPosition = _transform.localPosition;
        _xPos = originalPosition.x;
        _yPos = originalPosition.y;
    }

    void Start()
    {
        light = GetComponent<Light>();

        DoXTween();
        DoYTween();
    }

    void Update()
    {
        _transform.localPosition = new Vector3(xPos, yPos, originalPosition.z);
    }

    void DoXTween()
    {
        float duration = Random.Range(minDuration, maxDuration);
        float radius = Random.Range(minRadius, maxRadius);
        // Integer Random.Range excludes the upper bound, so this is a 50% chance of the negative
        // side; radius 0.4 then gives a target of original x minus 0.4.
        if (Random.Range(0, 2) == 0)
        {
            radius *= -1f;
        }


        Go.to(this,duration,new GoTweenConfig().
		floatProp("xPos",originalPosition.x + radius,false).
		setEaseType(GoEaseType.SineInOut).
		onComplete(delegate(AbstractGoTween obj){
			// Each leg targets the original position plus a fresh offset, so the drift stays
			// within maxRadius instead of accumulating.
			DoXTween();
		}));
	}

    void DoYTween()
    {
        float duration = Random.Range(minDuration, maxDuration);
        float radius = Random.Range(minRadius, maxRadius);
        if (Random.Range(0, 2) == 0)
        {
            radius *= -1f;
        }

        Go.to(this,duration,new GoTweenConfig().
		floatProp("yPos",originalPosition.y + radius,false).
		setEaseType(GoEaseType.SineInOut).
		onComplete(delegate(AbstractGoTween obj){
			DoYTween();
		}));
	}
	
	void OnDestroy(){
		Go.killAllTweensWithTarget(this);
	}
}
