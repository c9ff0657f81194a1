/*
 * Endlessly doubles its object's x and y scale, then shrinks back.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
	void Start ()
	{
        iTween.ScaleBy(gameObject, iTween.Hash("x", 2,"y",2, "loopType", "pingPong"));
	}
}
