/*
 * Rocks its object a quarter turn about x and back, endlessly.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{
	void Start ()
	{
		//a very basic rotation:
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
