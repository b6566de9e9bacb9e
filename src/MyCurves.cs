/*
 * Supplies animation curves for rotation and movement. All four start as the straight line through
 * (-1,-1), (0,0) and (1,1), so input maps to itself unless the curves are edited in the inspector.
 */
using UnityEngine;

public class MyCurves : MonoBehaviour {

	public AnimationCurve linearRotation = new AnimationCurve(
	                                                          new Keyframe(-1f, -1f),
	                                                          new Keyframe(0f, 0f),
	                                                          new Keyframe(1f, 1f));
	

	public AnimationCurve acceleratedRotation = new AnimationCurve(
	                                                               new Keyframe(-1, -1),
	                                                               new Keyframe(0,0),
	                                                               new Keyframe(1, 1));

	public AnimationCurve linearMove = new AnimationCurve(new Keyframe(-1, -1),
	                                                      new Keyframe(0, 0),
	                                                      new Keyframe(1, 1));
	public AnimationCurve acceleratedMove = new AnimationCurve(new Keyframe(-1, -1),
                                                                new Keyframe(0, 0),
                                                                new Keyframe(1, 1));

	/// <summary>
	/// Rotation uses acceleratedRotation and movement uses linearMove; linearRotation and
	/// acceleratedMove are not returned by either getter.
	/// </summary>
	public AnimationCurve GetRotationCurve(){
		return acceleratedRotation;
	}
	
	public AnimationCurve GetMoveCurve(){
		return linearMove;
	}
}
