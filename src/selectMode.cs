/*
 * Handles the category-select screen. Each of the three category buttons plays the click sound and
 * stores 1, 2 or 3 in GameConstantsLocal.mode, which the level screen uses to pick its unlock key.
 * After 0.1 s it loads scene 2. Back waits the same 0.1 s and loads scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class selectMode : MonoBehaviour {
    
    public AudioSource playSound;

    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnButtonClickone()
    {
        playSound.Play();
        GameConstantsLocal.mode = 1;
        StartCoroutine(ButtonLevels());
    }

    public void OnButtonClicktwo()
    {
        playSound.Play();
        GameConstantsLocal.mode = 2;
        StartCoroutine(ButtonLevels());
    }

    public void OnButtonClickthree()
    {
        playSound.Play();
        GameConstantsLocal.mode = 3;
        StartCoroutine(ButtonLevels());
    }

    public void OnClickBack()
    {
        playSound.Play();
        StartCoroutine(Buttonback());
    }
    IEnumerator ButtonLevels()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(2);
    }
    IEnumerator Buttonback()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(0);
    }

}
