/*
 * Runs one round of a card-matching game: it loads a sprite set for the chosen mode, deals the
 * sprites in pairs onto buttons tagged PuzzleButton, shuffles them, and lets the player flip two
 * at a time. Start must run GetButtons before AddGamePuzzles, because one sprite is dealt per
 * button and list positions match the button names. PickAPuzzle records the two picks in shared
 * flags and fields, and the CheckIfThePuzzlesMatch coroutine resolves them after a delay. Scene 4
 * is then loaded with GameConstantsLocal.game set to the outcome. Pause, restart and menu handlers
 * manage time scale, music and ads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;
//For mobile ads
using GoogleMobileAds.Api;


public class GameController : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, shown by ADmob on restart, and released in OnDestroy.
    /// </summary>
    private InterstitialAd interstitial;

    [SerializeField]
    private Sprite bgImage;

    public Sprite[] puzzles;
    /// <summary>
    /// While both flags are true, further clicks are ignored until the match coroutine clears them.
    /// </summary>
    bool firstGuess, secondGuess;
    /// <summary>
    /// countCorrectGuess counts found pairs, and gameGuesses is the number of pairs needed to win.
    /// </summary>
    int countGuess, countCorrectGuess, gameGuesses;
    int firstGuessIndex, secondGuessIndex;
    string firstGuessPuzzle, secondGuessPuzzle;
    public Text countText;
    public GameObject levelOne,leveltwo,levelthree,levelfour,levelfive,levelsix,levelseven,leveleight,levelnine,levelten,btn1,btn2;
    public Text displaytext;

    //Adding sounds
    public AudioSource soundOne, gamePlay, match, notMatcch;

    //PlayerPrefs
    PlayerPrefs levels;

    //For Pausing menu
    public GameObject pausePanel;

    /// <summary>
    /// Entry i is the sprite hidden under btns1[i], which is the button named i.
    /// </summary>
    public List<Sprite> gamePuzzles = new List<Sprite>();
    public List<Button> btns1 = new List<Button>();
    /// <summary>
    /// missNumber counts the current miss from 1, while missesLeft is the value shown to the
    /// player.
    /// </summary>
    int missNumber = 1, allowedMisses, missesLeft;

    void Awake()
    {
        // adUnitId_i is already set here, since field initializers run before Awake.
        interstitial = new InterstitialAd(adUnitId_i);
        RequestInterstitial();

        // Modes 1 to 3 replace the puzzles array; any other mode keeps whatever was assigned on
        // the component.
        if (GameConstantsLocal.mode == 1)
        {
            puzzles = Resources.LoadAll<Sprite>("Sprites/Fruits");
        }
        else if (GameConstantsLocal.mode == 2)
        {
            puzzles = Resources.LoadAll<Sprite>("Sprites/Vegetables");
        }
        else if (GameConstantsLocal.mode == 3)
        {
            puzzles = Resources.LoadAll<Sprite>("Sprites/Drinks");
        }
    }

    void Start()
    {
        // Each level sets its miss allowance (3 for levels 0 to 4, 4 for 5 to 7, 5 for 8 and 9)
        // and turns on its own level object; level 0 also shows displaytext.
        if (GameConstantsLocal.levelId == 0)
        {
            allowedMisses = 3; missesLeft = 3;
            countText.text = allowedMisses.ToString();
            levelOne.SetActive(true);
            displaytext.gameObject.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 1)
        {
            allowedMisses = 3; missesLeft = 3;
            countText.text = allowedMisses.ToString();
            leveltwo.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 2)
        {
            allowedMisses = 3; missesLeft = 3;
            countText.text = allowedMisses.ToString();
            levelthree.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 3)
        {
            allowedMisses = 3; missesLeft = 3;
            countText.text = allowedMisses.ToString();
            levelfour.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 4)
        {
            allowedMisses = 3; missesLeft = 3;
            countText.text = allowedMisses.ToString();
            levelfive.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 5)
        {
            allowedMisses = 4; missesLeft = 4;
            countText.text = allowedMisses.ToString();
            levelsix.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 6)
        {
            allowedMisses = 4; missesLeft = 4;
            countText.text = allowedMisses.ToString();
            levelseven.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 7)
        {
            allowedMisses = 4; missesLeft = 4;
            countText.text = allowedMisses.ToString();
            leveleight.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 8)
        {
            allowedMisses = 5; missesLeft = 5;
            countText.text = allowedMisses.ToString();
            levelnine.SetActive(true);
        }
        else if (GameConstantsLocal.levelId == 9)
        {
            allowedMisses = 5; missesLeft = 5;
            countText.text = allowedMisses.ToString();
            levelten.SetActive(true);
        }

        GetButtons();
        AddListeners();
        AddGamePuzzles();
        Shuffle(gamePuzzles);
        // This is where the pair count is taken, after the deck exists; for example, 12 buttons
        // give 12 sprites and 6 pairs.
        gameGuesses = gamePuzzles.Count / 2;
        // Cells are a sixth of the panel in each direction, except for levels 8 and 9, which use
        // an eighth of the height; for example, a 600 by 800 panel gives 100 by 133.3 cells, or
        // 100 by 100 cells.
        if (GameConstantsLocal.levelId == 0 || GameConstantsLocal.levelId == 1 || GameConstantsLocal.levelId == 2 || GameConstantsLocal.levelId == 3)
        {
            RectTransform ThirdPanel = GetComponent<RectTransform>();
            GridLayoutGroup Grid = GetComponent<GridLayoutGroup>();
            Grid.cellSize = new Vector2(ThirdPanel.rect.width / 6, ThirdPanel.rect.height / 6);
        }
        else if (GameConstantsLocal.levelId == 4 || GameConstantsLocal.levelId == 5 || GameConstantsLocal.levelId == 6 || GameConstantsLocal.levelId == 7)
        {
            RectTransform ThirdPanel = GetComponent<RectTransform>();
            GridLayoutGroup Grid = GetComponent<GridLayoutGroup>();
            Grid.cellSize = new Vector2(ThirdPanel.rect.width / 6, ThirdPanel.rect.height / 6);
        }
        else if (GameConstantsLocal.levelId == 8 || GameConstantsLocal.levelId == 9)
        {
            RectTransform ThirdPanel = GetComponent<RectTransform>();
            GridLayoutGroup Grid = GetComponent<GridLayoutGroup>();
            Grid.cellSize = new Vector2(ThirdPanel.rect.width / 6, ThirdPanel.rect.height / 8);
        }
    }

    /// <summary>
    /// Collects the tagged buttons in name order and sets each one face down with bgImage.
    /// </summary>
    void GetButtons()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("PuzzleButton");
        // The tagged objects come in no set order, so they are sorted by the numeric names that
        // PickAPuzzle uses as indexes.
        System.Array.Sort(objects, (a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
        // gamePuzzles is still empty when Start calls this, so the value is 0 until Start sets it
        // again after dealing.
        gameGuesses = gamePuzzles.Count / 2;

        for (int i = 0; i < objects.Length; i++)
        {
            btns1.Add(objects[i].GetComponent<Button>());
            btns1[i].image.sprite = bgImage;
        }

        // On level 0 the first two buttons pulse with a repeating scale-up tween.
        if (GameConstantsLocal.levelId == 0)
        {
            btn1 = btns1[0].gameObject;
            iTween.ScaleBy(btn1, iTween.Hash("x", 1.1, "y", 1.1, "loopType", "pingPong"));

            btn2 = btns1[1].gameObject;
            iTween.ScaleBy(btn2, iTween.Hash("x", 1.1, "y", 1.1, "loopType", "pingPong"));
        }
    }

    /// <summary>
    /// Deals one sprite per button in adjacent pairs: each even step draws a new index and the
    /// following step reuses it. An odd button count leaves the last sprite without a partner, and
    /// two pairs can draw the same sprite.
    /// </summary>
    void AddGamePuzzles()
    {
        int puzzleIndex = 0;
        int added = 0;
        bool even = true;
        while (added < btns1.Count)
        {
            if (even == true)
            {
                // The integer Random.Range excludes its upper bound, so the index is 0 to 13 and
                // puzzles needs at least 14 sprites.
                puzzleIndex = Random.Range(0, 14);
                even = false;
            }
            else
            {
                even = true;
            }

            gamePuzzles.Add(puzzles[puzzleIndex]);
            added++;
        }
    }

    void AddListeners()
    {
        foreach (Button btn in btns1)
        {
            // Every button calls the same handler; which button was clicked is read from
            // EventSystem inside PickAPuzzle.
            btn.onClick.AddListener(() =>
            {
                PickAPuzzle();
            });
        }
    }

    public void PickAPuzzle()
    {
        if (!firstGuess)
        {
            firstGuess = true;
            // The button's name must parse as an integer, and it is used as an index into both
            // lists.
            firstGuessIndex = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            firstGuessPuzzle = gamePuzzles[firstGuessIndex].name;
            btns1[firstGuessIndex].image.sprite = gamePuzzles[firstGuessIndex];
            soundOne.Play();

        }
        else if (!secondGuess)
        {
            secondGuess = true;
            secondGuessIndex = int.Parse(EventSystem.current.currentSelectedGameObject.name);
            soundOne.Play();
            // Clicking the revealed card again undoes only the second pick, so the first card
            // stays face up and waiting.
            if (firstGuessIndex == secondGuessIndex)
            {
                secondGuess = false;
            }
            else
            {
                secondGuessPuzzle = gamePuzzles[secondGuessIndex].name;
                btns1[secondGuessIndex].image.sprite = gamePuzzles[secondGuessIndex];

                countGuess++;

                // The flags stay set until the coroutine finishes, which blocks a third card from
                // being flipped.
                StartCoroutine(CheckIfThePuzzlesMatch());

            }
        }
    }

    /// <summary>
    /// Waits one second so both cards can be seen, then either removes the pair or flips both back.
    /// After a further half second it clears the guess flags.
    /// </summary>
    IEnumerator CheckIfThePuzzlesMatch()
    {
        yield return new WaitForSeconds(1f);

        if (firstGuessPuzzle == secondGuessPuzzle)
        {

            yield return new WaitForSeconds(.5f);
            btns1[firstGuessIndex].interactable = false;
            btns1[secondGuessIndex].interactable = false;

            Debug.Log("disapear");
            match.Play();
            // A fully transparent colour hides the matched cards, which remain in the layout so
            // the grid does not shift.
            btns1[firstGuessIndex].image.color = new Color(0, 0, 0, 0);
            btns1[secondGuessIndex].image.color = new Color(0, 0, 0, 0);
            Debug.Log("color change");

            CheckIfTheGameIsFinished();

        }
        else
        {
            // missNumber starts at 1 and rises with each miss, so with allowedMisses = 3 the game
            // ends on the third miss.
            if (missNumber >= allowedMisses)
            {
                // showVideoAd counts losses: a loss at 0 or 1 adds one, and at 2 a ready ad is
                // shown and the count resets. If no ad is ready, the count stays at 2 and the next
                // loss tries again.
                if (GameConstantsLocal.showVideoAd == 2)
                {
                    if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                        GameConstantsLocal.showVideoAd = 0;
                    }
                }
                else
                {
                    GameConstantsLocal.showVideoAd = GameConstantsLocal.showVideoAd + 1;
                }

                // LoadScene finishes on the next frame, so game = 1 is already set when scene 4
                // starts.
                SceneManager.LoadScene(4);
                GameConstantsLocal.game = 1;

            }
            else
            {
                yield return new WaitForSeconds(.5f);
                missNumber++;
                // After two misses with an allowance of 3, the counter shows 1.
                missesLeft--;
                notMatcch.Play();
                btns1[firstGuessIndex].image.sprite = bgImage;
                btns1[secondGuessIndex].image.sprite = bgImage;
                SetCountText();
            }
        }
        // On the loss path this wait rarely matters, because the scene is already being replaced.
        yield return new WaitForSeconds(.5f);
        firstGuess = secondGuess = false;

    }

    void CheckIfTheGameIsFinished()
    {
        countCorrectGuess++;

        // Levels 0 to 8 report game = 2, and any higher level reports game = 4.
        if (countCorrectGuess == gameGuesses)
        {
            if (GameConstantsLocal.levelId <= 8)
            {
                SceneManager.LoadScene(4);
                GameConstantsLocal.game = 2;
            }
            else
            {
                SceneManager.LoadScene(4);
                GameConstantsLocal.game = 4;
            }
        }
    }

    void SetCountText()
    {
        // The counter falls by one with each miss.
        countText.text = missesLeft.ToString();
    }


    /// <summary>
    /// Forward Fisher–Yates shuffle: each position swaps with a random position from itself to the
    /// end, and the integer Random.Range keeps the upper index inside the list.
    /// </summary>
    void Shuffle(List<Sprite> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log("Random");
            Sprite temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            Debug.Log("random1");
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }
    public void OnClickPause()
    {
        soundOne.Play();
        // A time scale of 0 also freezes any WaitForSeconds in a pending match check until play
        // resumes.
        Time.timeScale = 0;
        pausePanel.gameObject.SetActive(true);
        gamePlay.Stop();
    }
    public void OnClickResume()
    {
        soundOne.Play();
        Time.timeScale = 1;
        gamePlay.Play();
        pausePanel.gameObject.SetActive(false);
    }

    public void OnClickRestart()
    {
        soundOne.Play();
        ADmob();
        // Time must run again before ButtonRestart starts, because its scaled WaitForSeconds would
        // never end at a time scale of 0.
        Time.timeScale = 1;
        gamePlay.Play();
        StartCoroutine(ButtonRestart());
        pausePanel.gameObject.SetActive(false);
    }
    public void OnClickMainMenu()
    {
        soundOne.Play();
        // Uses the Unity Ads video rather than the AdMob interstitial used by restart.
        Advertisement.Show();
        Time.timeScale = 1;
        gamePlay.Play();
        StartCoroutine(ButtonMenu());
    }

    /// <summary>
    /// Waits a tenth of a second before loading scene 0, which gives the click sound time to start.
    /// </summary>
    IEnumerator ButtonMenu()
    {
        yield return new WaitForSeconds(.1f);

        SceneManager.LoadScene(0);
    }

    IEnumerator ButtonRestart()
    {
        yield return new WaitForSeconds(.1f);

        // Reloads scene 3, which starts a fresh round from Awake.
        SceneManager.LoadScene(3);
    }

    public void ADmob()
    {
        interstitial.Show();
    }

    private void RequestInterstitial()
    {
        // A default request with no targeting, made once in Awake; the same loaded ad is used by
        // ADmob.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    void OnDestroy()
    {
        // Releases the native ad object when the scene's controller is destroyed.
        interstitial.Destroy();
    }

    #region ActiveAD
    private string adUnitId_b = "YOUR_BANNER_AD_UNIT_ID";// Ad unit ID


    private string adUnitId_i = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    #endregion
}
