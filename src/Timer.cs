/*
 * Counts down a time limit chosen by level and shows it as mm:ss. When it runs out, it shows the
 * time-up image, sets GameConstantsLocal.game to 3 and loads scene 4.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour {

	public Text timeText;
	public float timer;
    public GameObject timeImage;

	void Start()
	{
        // levelId 0 to 9 gives 20 + 10 × levelId seconds. Any other value leaves the Inspector
        // value.
        if (GameConstantsLocal.levelId == 0)
        {
            timer = 20f;
        }
        else if (GameConstantsLocal.levelId == 1)
        {
            timer = 30f;
        }
        else if (GameConstantsLocal.levelId == 2)
        {
            timer = 40f;
        }
        else if (GameConstantsLocal.levelId == 3)
        {
            timer = 50f;
        }
        else if (GameConstantsLocal.levelId == 4)
        {
            timer = 60f;
        }
        else if (GameConstantsLocal.levelId == 5)
        {
            timer = 70f;
        }
        else if (GameConstantsLocal.levelId == 6)
        {
            timer = 80f;
        }
        else if (GameConstantsLocal.levelId == 7)
        {
            timer = 90f;
        }
        else if (GameConstantsLocal.levelId == 8)
        {
            timer = 100f;
        }
        else if (GameConstantsLocal.levelId == 9)
        {
            timer = 110f;
        }
    }
	
	void Update ()
	{
		timer -= Time.deltaTime;
		// Example: timer 75.4 truncates to 75 and shows as 01:15.
		timeText.text = ((int)timer / 60).ToString ("00") + ":" + ((int)timer % 60).ToString ("00");
		
		if (timer <= 0 ) {
            timeImage.gameObject.SetActive(true);
            GameConstantsLocal.game = 3;
			SceneManager.LoadScene (4);
		}
	}
}
