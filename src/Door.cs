using UnityEngine;

/// <summary>
/// Sits on each exit door of the maze. Exactly one door per maze is the target door.
/// </summary>
public class Door : MonoBehaviour
{
	/// <summary>
	/// True for the one door that lets the player out; MazeBuilder sets it.
	/// </summary>
	public bool isTargetDoor;
}
