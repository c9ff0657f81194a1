// Does the engine's part for the console: builds each scene's objects as the Unity scenes hold
// them, with the fields the Inspector sets, delivers typed taps and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Host keeps static handles that Screen and the tests read after a scene builder runs. Each
/// builder first clears buttons, so Tap only finds the named buttons of the loaded scene.
/// </summary>
public static class Host
{
    public const float Step = 0.05f;
    /// <summary>
    /// Maps a typed name to a scene button for Tap. AddButton overwrites an entry that has the same
    /// name.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public static selectMode select;
    public static GameObject level;
    public static GameController game;
    public static Timer timer;
    public static Sprite cardBack;
    public static MonoBehaviour[] samples;
    /// <summary>
    /// Holds the ad counts seen by the last Screen call, in the order interstitial, video, banner,
    /// so each screen reports only the ads shown since the previous one.
    /// </summary>
    static int[] adsSeen = new int[3];

    /// <summary>
    /// Build indices 0 (main menu) and 4 (result) get no builder, so loading either one only clears
    /// the objects, and Main stops on both.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[1] = CategorySelect;
        Engine.scenes[2] = LevelSelect;
        Engine.scenes[3] = Game;
        Engine.scenes[5] = Samples;
    }

    // Loads a scene and runs its first frame.
    public static void Start(int scene)
    {
        Engine.Load(scene);
        Engine.Frame(Step);
    }

    /// <summary>
    /// Starting at half a step runs seconds/Step frames, rounded to the nearest whole frame, so
    /// float error neither adds a frame nor drops one. For 0.2 s, t takes 0.025, 0.075, 0.125 and
    /// 0.175, giving 4 frames; 1 s gives 20.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = Step / 2; t < seconds; t += Step) Engine.Frame(Step);
    }

    // Taps the screen's button or the active panel's card of that name; false if there is none.
    public static bool Tap(string name)
    {
        // A name drawn as an IMGUI button in the last OnGUI pass only sets click. The click lands
        // in the next frame's OnGUI pass, and Engine.Frame clears it after that pass.
        if (GUILayout.drawn.Contains("[" + name + "]"))
        {
            GUILayout.click = name;
            return true;
        }
        Button button;
        // Named scene buttons are checked before cards. Game-scene cards are named by index ("0",
        // "1", ...), which no named button uses.
        if (!buttons.TryGetValue(name, out button))
        {
            button = Card(name);
        }
        if (button == null) return false;
        // A true result only means a button was found; Engine.Tap still ignores a button that is
        // inactive in the hierarchy or not interactable.
        Engine.Tap(button);
        return true;
    }

    // The active panel's card of that name, or null.
    public static Button Card(string name)
    {
        // Only objects active in the hierarchy are searched, so cards on the hidden level panels
        // never match.
        return GameObject.FindGameObjectsWithTag("PuzzleButton").Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault();
    }

    static Button AddButton(string name, Transform parent, Action onClick)
    {
        Button button = new GameObject(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return buttons[name] = button;
    }

    /// <summary>
    /// An inactive object and its children get no frame calls and ignore taps until some code
    /// activates them.
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        GameObject o = new GameObject(name, parent);
        o.SetActive(false);
        return o;
    }

    static void CategorySelect()
    {
        buttons.Clear();
        select = new GameObject("SelectMode").AddComponent<selectMode>();
        select.playSound = select.gameObject.AddComponent<AudioSource>();
        AddButton("fruits", null, select.OnButtonClickone);
        AddButton("vegetables", null, select.OnButtonClicktwo);
        AddButton("drinks", null, select.OnButtonClickthree);
        AddButton("back", null, select.OnClickBack);
    }

    static void LevelSelect()
    {
        buttons.Clear();
        Levels levels = new GameObject("Levels").AddComponent<Levels>();
        levels.sound = levels.gameObject.AddComponent<AudioSource>();
        levels.Level = level = new GameObject("Level");
        Action[] clicks = { levels.onClickOne, levels.onClickTwo, levels.onClickThree, levels.onClickfour, levels.onClickfive,
            levels.onClicksix, levels.onClickseven, levels.onClickeight, levels.onClicknine, levels.onClickten };
        for (int i = 0; i < 10; i++)
        {
            Button button = AddButton((i + 1).ToString(), level.transform, clicks[i]);
            new GameObject("Label", button.transform).AddComponent<Text>().text = (i + 1).ToString();
            // Label is child 0 and Lock is child 1, and this order matters: Screen and the tests
            // read GetChild(1) as the lock, and a level counts as open while its lock is inactive.
            new GameObject("Lock", button.transform);
        }
        AddButton("back", null, levels.OnClickBack);
    }

    static void Game()
    {
        buttons.Clear();
        GameObject panel = new GameObject("GridPanel");
        // The tests expect a cell height of 960 divided by the row count (160 for six rows), so
        // this height feeds the grid's cell size.
        panel.AddComponent<RectTransform>().rect = new Rect { width = 600, height = 960 };
        panel.AddComponent<GridLayoutGroup>();
        game = panel.AddComponent<GameController>();
        cardBack = new Sprite { name = "back" };
        // bgImage is non-public, so it is set by reflection. Screen compares card sprites with
        // this same object to tell which cards are face down.
        typeof(GameController).GetField("bgImage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, cardBack);
        game.countText = new GameObject("Count", panel.transform).AddComponent<Text>();
        game.displaytext = Inactive("Hint", panel.transform).AddComponent<Text>();
        game.displaytext.text = "Find the pairs";
        // The pause panel is a hidden root object, so resume, restart and menu under it cannot be
        // tapped until it is activated.
        game.pausePanel = Inactive("PausePanel", null);
        game.soundOne = panel.AddComponent<AudioSource>();
        game.gamePlay = panel.AddComponent<AudioSource>();
        game.match = panel.AddComponent<AudioSource>();
        game.notMatcch = panel.AddComponent<AudioSource>();
        game.gamePlay.Play();
        GameObject[] panels = new GameObject[10];
        for (int l = 0; l < 10; l++)
        {
            panels[l] = Inactive("Level" + (l + 1), panel.transform);
            // Level l+1 gets 4 + 2l cards, from 4 on level 1 up to 22 on level 10. Each is tagged
            // PuzzleButton, so Card only finds the cards of the visible panel.
            for (int i = 0; i < 4 + 2 * l; i++)
            {
                new GameObject(i.ToString(), panels[l].transform).AddComponent<Button>().gameObject.tag = "PuzzleButton";
            }
        }
        game.levelOne = panels[0]; game.leveltwo = panels[1]; game.levelthree = panels[2]; game.levelfour = panels[3];
        game.levelfive = panels[4]; game.levelsix = panels[5]; game.levelseven = panels[6]; game.leveleight = panels[7];
        game.levelnine = panels[8]; game.levelten = panels[9];
        AddButton("pause", panel.transform, game.OnClickPause);
        AddButton("resume", game.pausePanel.transform, game.OnClickResume);
        AddButton("restart", game.pausePanel.transform, game.OnClickRestart);
        AddButton("menu", game.pausePanel.transform, game.OnClickMainMenu);
        timer = new GameObject("Timer").AddComponent<Timer>();
        timer.timeText = new GameObject("TimeText", timer.transform).AddComponent<Text>();
        // TimeImage stays hidden until the time-up state, and Screen prints TIME UP while it is
        // active.
        timer.timeImage = Inactive("TimeImage", timer.transform);
    }

    // The tween samples' scene, started with the argument "samples".
    static void Samples()
    {
        buttons.Clear();
        samples = new MonoBehaviour[] { new GameObject("MoveSample").AddComponent<MoveSample>(), new GameObject("RotateSample").AddComponent<RotateSample>(),
            new GameObject("ScaleAnimation").AddComponent<ScaleAnimation>(), new GameObject("SampleInfo").AddComponent<SampleInfo>() };
    }

    public static string Screen()
    {
        string screen;
        switch (Engine.scene)
        {
            case 0:
                screen = "main menu";
                break;
            case 1:
                screen = "category select: fruits, vegetables, drinks, back";
                break;
            case 2:
                IEnumerable<int> all = Enumerable.Range(1, 10);
                Func<int, bool> open = n => !level.transform.GetChild(n - 1).GetChild(1).gameObject.activeSelf;
                screen = "level select (category " + GameConstantsLocal.mode + "): open " + string.Join(" ", all.Where(open))
                    + "; locked " + string.Join(" ", all.Where(n => !open(n))) + "; back";
                break;
            case 3:
                // A card that is not interactable counts as matched, one showing cardBack as face
                // down, and any other card shows its sprite's name.
                IEnumerable<string> cards = game.btns1.Select(b => b.gameObject.name + ":"
                    + (!b.interactable ? "matched" : b.image.sprite == cardBack ? "down" : b.image.sprite.name));
                screen = "level " + (GameConstantsLocal.levelId + 1) + "  misses left " + game.countText.text + "  time " + timer.timeText.text
                    + (game.displaytext.gameObject.activeSelf ? "  hint: " + game.displaytext.text : "")
                    + (game.pausePanel.activeSelf ? "  PAUSED: resume, restart, menu" : "  pause")
                    + (timer.timeImage.activeSelf ? "  TIME UP" : "") + "\n" + string.Join("  ", cards);
                break;
            case 4:
                string[] meaning = { "", "lost", "won", "time up", "last level won" };
                int result = GameConstantsLocal.game;
                // Values outside 1 to 4 print "?"; for example, game 3 prints "result: game 3
                // (time up)".
                screen = "result: game " + result + " (" + (result > 0 && result < 5 ? meaning[result] : "?") + ")";
                break;
            case 5:
                // Lists the sample transforms, then the labels and [buttons] drawn by the last
                // OnGUI pass. An opened URL is printed once and then cleared.
                screen = string.Join("\n", samples.Select(b => b.gameObject.name + ": position " + b.transform.localPosition
                    + " rotation " + b.transform.localEulerAngles + " scale " + b.transform.localScale).Concat(GUILayout.drawn));
                if (Application.openedURL != null) screen += "\nopened " + Application.openedURL;
                Application.openedURL = null;
                break;
            default:
                screen = "scene " + Engine.scene;
                break;
        }
        int[] ads = { InterstitialAd.shown, Advertisement.shown, BannerView.shown };
        string[] kinds = { "interstitial", "video", "banner" };
        for (int i = 0; i < 3; i++)
        {
            // Each ad kind is reported at most once per call, however much its count rose.
            if (ads[i] > adsSeen[i]) screen += "\nad shown: " + kinds[i];
        }
        adsSeen = ads;
        return screen;
    }

    public static void Main(string[] args)
    {
        Register();
        // Uses scene 5 (the tween samples) when the first argument is "samples", otherwise scene 1
        // (category select).
        Start(args.Length > 0 && args[0] == "samples" ? 5 : 1);
        // Start already ran one frame; 0.2 s more (4 frames) lets short delayed scene loads finish
        // before the first screen is printed.
        Run(0.2f);
        Console.WriteLine(Screen());
        string line;
        // The loop ends on the main menu or the result scene, neither of which has a builder, or
        // at the end of input.
        while (Engine.scene != 0 && Engine.scene != 4 && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds;
            // Parsing with the invariant culture makes "wait 1.5" read the same under any system
            // locale.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Run(seconds);
            }
            else if (words.Length != 1 || !Tap(words[0]))
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            // Every accepted command is followed by 0.2 s of frames, so a scene load requested by
            // a tap shows on the printed screen.
            Run(0.2f);
            Console.WriteLine(Screen());
        }
    }
}
