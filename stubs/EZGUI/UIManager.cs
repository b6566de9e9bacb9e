// Stand-in for the EZ GUI library: UIManager, the scene's one UI manager; it keeps the state of the
// pointer ray that action buttons set.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public enum RAY_ACTIVE_STATE
	{
		Momentary,
		Indefinite,
		OFF
	}

	public static UIManager instance;

	public RAY_ACTIVE_STATE RayActive { get; set; }

	void Awake()
	{
		instance = this;
	}
}
