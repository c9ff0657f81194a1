/*
 * Runs the level-select screen for the category picked earlier. On load it requests an
 * interstitial ad and creates a shared bottom banner if none exists yet. It then raises each
 * category's stored unlock count to at least 1 and hides the lock overlay (child 1) on that many
 * level buttons for the current GameConstantsLocal.mode. A level button stores a zero-based index
 * in GameConstantsLocal.levelId, plays the click sound and, after 0.1 s, shows the interstitial
 * and loads scene 3. Back loads scene 1 the same way.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;



using GoogleMobileAds.Api;

public class Levels : MonoBehaviour {
    public GameObject Level;
	public AudioSource sound;

    InterstitialAd interstitial;

    string adUnitId_b = "ca-app-pub-0000000000000000/0000000000";
    string adUnitId_i = "ca-app-pub-0000000000000000/1111111111";

    // Use this for initialization
    void Awake()
    {
        interstitial = new InterstitialAd(adUnitId_i);
        RequestInterstitial();
        // The banner lives in a static field, so coming back to this scene reuses the existing
        // banner instead of building another.
        if (GameConstantsLocal.bannerView == null)
        {
            GameConstantsLocal.bannerView = new BannerView(adUnitId_b, AdSize.Banner, AdPosition.Bottom);
        }
    }
    void Start () {
        GameConstantsLocal.bannerView.Show();
        // A stored 0, which is also what GetInt returns for a key never set, becomes 1, so level
        // one of every category opens.
        if (PlayerPrefs.GetInt("UnlockFruits") == 0)
        {
            PlayerPrefs.SetInt("UnlockFruits", 1);
        }
        if (PlayerPrefs.GetInt("UnlockVegetables") == 0)
        {
            PlayerPrefs.SetInt("UnlockVegetables", 1);
        }
        if (PlayerPrefs.GetInt("UnlockBeverages") == 0)
        {
            PlayerPrefs.SetInt("UnlockBeverages", 1);
        }
        if (GameConstantsLocal.mode == 1)
        {
            // Example: UnlockFruits = 3 hides child 1 of level buttons 0, 1 and 2. Level needs at
            // least that many children, each with a second child.
            for (int i = 1; i <= PlayerPrefs.GetInt("UnlockFruits"); i++)
            {
                Level.transform.GetChild(i - 1).gameObject.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        if (GameConstantsLocal.mode == 2)
        {
            for (int i = 1; i <= PlayerPrefs.GetInt("UnlockVegetables"); i++)
            {
                Level.transform.GetChild(i - 1).gameObject.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        if (GameConstantsLocal.mode == 3)
        {
            for (int i = 1; i <= PlayerPrefs.GetInt("UnlockBeverages"); i++)
            {
                Level.transform.GetChild(i - 1).gameObject.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void onClickOne()
    {
        sound.Play();
        // Index 0 gets a 20-second limit in Timer. Each later button adds one to the index.
        GameConstantsLocal.levelId = 0;
        StartCoroutine(ButtonPlay());
    }
    public void onClickTwo()
    {
        sound.Play();
        GameConstantsLocal.levelId = 1;
        StartCoroutine(ButtonPlay());
    }
    public void onClickThree()
    {
        sound.Play();
        GameConstantsLocal.levelId = 2;
        StartCoroutine(ButtonPlay());
    }
    public void onClickfour()
    {
        sound.Play();
        GameConstantsLocal.levelId = 3;
        StartCoroutine(ButtonPlay());
    }
    public void onClickfive()
    {
        sound.Play();
        GameConstantsLocal.levelId = 4;
        StartCoroutine(ButtonPlay());
    }
    public void onClicksix()
    {
        sound.Play();
        GameConstantsLocal.levelId = 5;
        StartCoroutine(ButtonPlay());
    }
    public void onClickseven()
    {
        sound.Play();
        GameConstantsLocal.levelId = 6;
        StartCoroutine(ButtonPlay());
    }
    public void onClickeight()
    {
        sound.Play();
        GameConstantsLocal.levelId = 7;
        StartCoroutine(ButtonPlay());
    }
    
    public void onClicknine()
    {
        sound.Play();
        GameConstantsLocal.levelId = 8;
        StartCoroutine(ButtonPlay());
    }

    public void onClickten()
    {
        sound.Play();
        GameConstantsLocal.levelId = 9;
        StartCoroutine(ButtonPlay());
    }

    public void OnClickBack()
    {
        sound.Play();
        StartCoroutine(ButtonBack());
    }

    IEnumerator ButtonPlay()
    {
        // The short pause lets the click sound begin before the scene is replaced.
        yield return new WaitForSeconds(0.1f);
        ADmob();
        SceneManager.LoadScene(3);
        
    }
    IEnumerator ButtonBack()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(1);
    }

    public void ADmob()
    {
            interstitial.Show();
    }

    private void RequestInterstitial()
    {
        

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    void OnDestroy()
    {
        // Frees the interstitial when this object is torn down with the scene.
        interstitial.Destroy();
    }
}
