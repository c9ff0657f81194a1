using UnityEngine;

public class MoveSample : MonoBehaviour
{
	/// <summary>
	/// Moves 2 units along x and back, looping forever after a 0.1 second delay.
	/// </summary>
	void Start ()
	{
		//a very basic movement along one axis:
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
