/*
 * Drives the game's scenes through Host and Engine frames and checks what a player would see:
 * category and level select, board setup, matching, losses, pausing, the tween samples and the
 * timer. Each test starts a scene with Host.Start, taps by name, advances time with Host.Run or
 * Engine.Frame, then reads GameController, the Host handles, GameConstantsLocal and PlayerPrefs.
 * The ad counters are static and never reset, so tests compare them with values read at their own
 * start. xUnit builds a new instance per test, so the constructor resets the time scale, saved
 * unlocks and the video-ad loss count before each one.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one after another.
public class JobTests
{
    // A pair is compared after 1 s and the cards are free again 1 s later; frames round it up.
    const float Reveal = 2.5f;

    public JobTests()
    {
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        GameConstantsLocal.showVideoAd = 0;
        Host.Register();
    }

    static GameController Play(int mode, int levelId)
    {
        // The scene's state is set before loading. Start's one frame lets the controller set up
        // the board before its handle is returned.
        GameConstantsLocal.mode = mode;
        GameConstantsLocal.levelId = levelId;
        Host.Start(3);
        return Host.game;
    }

    static bool Locked(int level)
    {
        return Host.level.transform.GetChild(level - 1).GetChild(1).gameObject.activeSelf;
    }

    static void Near(float expected, float actual)
    {
        // Allows ±0.05 because 0.05-second frames seldom land exactly on a tween's peak or end.
        Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
    }

    static int Partner(GameController game, int card, bool same)
    {
        // Returns the first interactable card other than card whose sprite name matches (same) or
        // differs (not same); First throws if there is none.
        return Enumerable.Range(0, game.btns1.Count).First(i => i != card && game.btns1[i].interactable
            && (game.gamePuzzles[i].name == game.gamePuzzles[card].name) == same);
    }

    [Theory]
    [InlineData("fruits", 1)]
    [InlineData("vegetables", 2)]
    [InlineData("drinks", 3)]
    public void CategorySelectSetsModeAndLoadsLevelsAfterADelay(string choice, int mode)
    {
        Host.Start(1);
        Host.Tap(choice);
        Engine.Frame(0.05f);
        Assert.Equal(mode, GameConstantsLocal.mode);
        Assert.True(Host.select.playSound.isPlaying);
        Assert.Equal(1, Engine.scene);
        // The first frame leaves scene 1 and the second ends past the delay, so the load follows
        // the tap after more than 0.05 s and no later than 0.11 s.
        Engine.Frame(0.06f);
        Assert.Equal(2, Engine.scene);
        Host.Start(1);
        Host.Tap("back");
        Host.Run(0.2f);
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void LevelSelectOpensLevelOneAndStartsTheChosenLevel()
    {
        int requested = InterstitialAd.requested, shown = InterstitialAd.shown, banners = BannerView.shown;
        GameConstantsLocal.mode = 1;
        Host.Start(2);
        Assert.Equal(requested + 1, InterstitialAd.requested);
        Assert.Equal(banners + 1, BannerView.shown);
        // Saved unlocks were cleared by the constructor, so opening fruits stores 1 and only level
        // 1 is open.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockFruits"));
        Assert.False(Locked(1));
        Assert.True(Locked(2));
        // Button "4" is level 4, stored zero-based as 3. The interstitial is shown together with
        // the delayed scene change.
        Host.Tap("4");
        Engine.Frame(0.05f);
        Assert.Equal(3, GameConstantsLocal.levelId);
        Assert.Equal(2, Engine.scene);
        Engine.Frame(0.06f);
        Assert.Equal(shown + 1, InterstitialAd.shown);
        Assert.Equal(3, Engine.scene);
    }

    [Fact]
    public void LevelSelectOpensAsManyLevelsAsTheCategoryUnlocked()
    {
        // With 3 drinks levels saved as unlocked, levels 1 to 3 are open and 4 is locked; back
        // then leads to category select.
        PlayerPrefs.SetInt("UnlockBeverages", 3);
        GameConstantsLocal.mode = 3;
        Host.Start(2);
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(1, 4).Select(Locked));
        Host.Tap("back");
        Host.Run(0.2f);
        Assert.Equal(1, Engine.scene);
    }

    [Theory]
    [InlineData(2, 0, "carrot", "3", 6)]
    [InlineData(3, 8, "tea", "5", 8)]
    public void BoardSetupDealsTheCategorysSpritesFaceDownInPairs(int mode, int levelId, string sprite, string misses, int rows)
    {
        GameController game = Play(mode, levelId);
        // Each category deals from 14 sprites loaded from the Resources folder beside the tests.
        // Level 1 allows 3 misses on 6 rows (cell height 160); level 9 allows 5 misses on 8 rows
        // (cell height 120).
        Assert.Equal(14, game.puzzles.Length);
        Assert.Contains(game.puzzles, p => p.name == sprite);
        Assert.Equal(4 + 2 * levelId, game.btns1.Count);
        Assert.Equal(misses, game.countText.text);
        Assert.All(game.btns1, b => Assert.Same(Host.cardBack, b.image.sprite));
        Assert.All(game.gamePuzzles.GroupBy(p => p.name), g => Assert.Equal(0, g.Count() % 2));
        Assert.Equal(960f / rows, game.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y);
        Assert.Equal(levelId == 0, game.displaytext.gameObject.activeSelf);
        Host.Run(1);
        // Only on level 1, card 1 is scaled to 1.1 after a second, while card 2 stays at 1.
        Assert.Equal(levelId == 0 ? 1.1 : 1, game.btns1[1].transform.localScale.x, 3);
        Assert.Equal(1, game.btns1[2].transform.localScale.x);
    }

    [Theory]
    [InlineData(0, 2)]
    [InlineData(9, 4)]
    public void MatchingEveryPairWinsTheLevel(int levelId, int result)
    {
        GameController game = Play(1, levelId);
        int partner = Partner(game, 0, true), other = partner == 1 ? 2 : 1;
        Host.Tap("0");
        // A second tap on card 0 leaves it face up, and a third card tapped while the pair waits
        // stays face down.
        Host.Tap("0");
        Assert.Same(game.gamePuzzles[0], Host.Card("0").image.sprite);
        Host.Tap(partner.ToString());
        Host.Tap(other.ToString());
        Host.Run(Reveal);
        Assert.False(game.btns1[0].interactable || game.btns1[partner].interactable);
        Assert.Equal(0, game.btns1[partner].image.color.a);
        Assert.True(game.match.isPlaying);
        Assert.Same(Host.cardBack, game.btns1[other].image.sprite);
        // Keeps matching the first open card with its partner until the win loads the result. The
        // last level's win records 4 rather than 2.
        while (Engine.scene == 3)
        {
            int card = game.btns1.FindIndex(b => b.interactable);
            Host.Tap(card.ToString());
            Host.Tap(Partner(game, card, true).ToString());
            Host.Run(Reveal);
        }
        Assert.Equal(4, Engine.scene);
        Assert.Equal(result, GameConstantsLocal.game);
    }

    [Fact]
    public void MissesCountDownToALossAndEveryThirdLossShowsAVideo()
    {
        int videos = Advertisement.shown;
        for (int loss = 1; loss <= 3; loss++)
        {
            // Level 6 starts with 4 misses left, so four wrong pairs lose it. Only the third loss
            // shows a video, and the loss count then goes back to 0.
            GameController game = Play(1, 5);
            int other = Partner(game, 0, false);
            for (int miss = 1; miss <= 4; miss++)
            {
                Assert.Equal((5 - miss).ToString(), game.countText.text);
                Assert.Same(Host.cardBack, game.btns1[other].image.sprite);
                Host.Tap("0");
                Host.Tap(other.ToString());
                Host.Run(Reveal);
            }
            Assert.True(game.notMatcch.isPlaying);
            Assert.Equal(4, Engine.scene);
            Assert.Equal(1, GameConstantsLocal.game);
            Assert.Equal(videos + (loss == 3 ? 1 : 0), Advertisement.shown);
        }
        Assert.Equal(0, GameConstantsLocal.showVideoAd);
    }

    [Fact]
    public void PauseStallsTheGameAndTheMenuResumesRestartsOrLeaves()
    {
        GameController game = Play(1, 2);
        Host.Tap("0");
        Host.Tap("1");
        Host.Tap("pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.pausePanel.activeSelf);
        Assert.False(game.gamePlay.isPlaying);
        // Time scale 0 makes frames add no time, so both the timer and the pending pair's reveal
        // stall, leaving card 1 face up.
        float left = Host.timer.timer;
        Host.Run(5);
        Assert.Equal(left, Host.timer.timer);
        Assert.True(game.btns1[1].interactable && game.btns1[1].image.sprite != Host.cardBack);
        Host.Tap("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.pausePanel.activeSelf);
        Assert.True(game.gamePlay.isPlaying);
        int interstitials = InterstitialAd.shown;
        Host.Tap("pause");
        // Restart shows an interstitial at once and builds a new GameController within 0.2 s; menu
        // then restores the time scale and shows a video.
        Host.Tap("restart");
        Assert.Equal(interstitials + 1, InterstitialAd.shown);
        Host.Run(0.2f);
        Assert.NotSame(game, Host.game);
        Assert.Equal(3, Engine.scene);
        int videos = Advertisement.shown;
        Host.Tap("pause");
        Host.Tap("menu");
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(videos + 1, Advertisement.shown);
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void TweenSamplesReachTheirAmountsAfterTheirDelaysAndComeBack()
    {
        // The Host.Run calls add up, so each check falls where a ping-pong tween is at its amount
        // or back at its start. The move and rotate samples begin later than the scale one.
        Host.Start(5);
        Transform move = Host.samples[0].transform, rotate = Host.samples[1].transform, scale = Host.samples[2].transform;
        Host.Run(0.05f);
        Assert.Equal(0, move.localPosition.x);
        Host.Run(0.3f);
        Assert.Equal(0, rotate.localEulerAngles.x);
        Host.Run(0.65f);
        Near(2, scale.localScale.x);
        Near(2, scale.localScale.y);
        Host.Run(0.1f);
        Near(2, move.localPosition.x);
        Host.Run(0.3f);
        Near(90, rotate.localEulerAngles.x);
        Host.Run(0.6f);
        Near(1, scale.localScale.x);
        Host.Run(0.1f);
        Near(0, move.localPosition.x);
        Host.Run(0.3f);
        Near(0, rotate.localEulerAngles.x);
        Assert.Equal(1, scale.localScale.z);
        // The link is an IMGUI button drawn in the last OnGUI pass, and the next frame clicks it.
        Assert.True(Host.Tap("http://itween.pixelplacement.com"));
        Engine.Frame(Host.Step);
        Assert.Equal("http://itween.pixelplacement.com", Application.openedURL);
    }

    [Fact]
    public void TimerCountsDownInMinutesAndSecondsStallsWhilePausedAndEndsTheGameAtZero()
    {
        Play(1, 0);
        // After one frame, level 1's timer holds 20 s less one step.
        Assert.Equal(20 - Host.Step, Host.timer.timer);
        Play(1, 9);
        Assert.Equal("01:49", Host.timer.timeText.text);
        Host.Tap("pause");
        Host.Run(5);
        Assert.Equal("01:49", Host.timer.timeText.text);
        Host.Tap("resume");
        Host.Run(35);
        Assert.Equal("01:14", Host.timer.timeText.text);
        // From 01:49, 5 paused seconds change nothing and 35 s bring it to 01:14. The next 74 s
        // stop just short of zero, so the following second shows the time-up image, records result
        // 3 and loads the result scene.
        Host.Run(74);
        Assert.Equal(3, Engine.scene);
        Assert.False(Host.timer.timeImage.activeSelf);
        Host.Run(1);
        Assert.True(Host.timer.timeImage.activeSelf);
        Assert.Equal(3, GameConstantsLocal.game);
        Assert.Equal(4, Engine.scene);
    }
}
