using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
	void Start ()
	{
	}
    void Update()
    {
        // Runs every frame, so a new ScaleBy tween is added each frame.
        iTween.ScaleBy(gameObject, iTween.Hash("x", 2,"y",2, "loopType", "pingPong"));
    }
}
