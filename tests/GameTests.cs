/*
 * Tests drive the fighter game end to end through the example host, sending text commands (click,
 * key, tilt, hit, wait) to Program.Command and then checking scene objects, static script fields
 * and PlayerPrefs. Every test begins from a fresh fighter screen built in the constructor, and
 * most matches begin through StartMatch, which picks fighters 1 to 5 and seeds the star counts
 * before the round starts. The tests read the same static fields the scripts use, which is why
 * they must run one after another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (stars, names, scene, PlayerPrefs), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays through the example host, from a fresh fighter screen.</summary>
public class GameTests
{
    /// <summary>
    /// Unpaid billing, a cleared purchase flag and zero tilt are set before Program.Start, so no
    /// purchase or tilt from an earlier test carries into the new start.
    /// </summary>
    public GameTests()
    {
        InAppBilling.AnswerPaidForTests(false);
        PlayerPrefs.SetInt("PurchasedItem", 0);
        Input.acceleration = Vector3.zero;
        Program.Start();
    }

    /// <summary>
    /// Commands run strictly in order; a "wait" command lets later commands act on the state that
    /// time produced.
    /// </summary>
    static void Run(params string[] commands) { foreach (string command in commands) Program.Command(command); }
    static GameObject Find(string name) { return GameObject.Find(name); }
    /// <summary>
    /// Throws when either object is missing, because GameObject.Find and Transform.Find both return
    /// null for an absent name.
    /// </summary>
    static GameObject Child(string parent, string child) { return Find(parent).transform.Find(child).gameObject; }
    static string SpriteOf(GameObject go) { return go.GetComponent<Image>().sprite.name; }
    static GamePlayScript Game { get { return Find("GamePlayPanel").GetComponent<GamePlayScript>(); } }
    static GameManagerScript Manager { get { return Find("MainCamera").GetComponent<GameManagerScript>(); } }
    /// <summary>
    /// Each number becomes a click on that fighter's tick mark, so picking an already chosen
    /// fighter unticks it, as the first test shows.
    /// </summary>
    static void Pick(params int[] fighters) { Run(fighters.Select(i => "click Character" + i + "/TickMark").ToArray()); }
    /// <summary>
    /// Sends one "hit" per player, each touching the named collider, in the order given.
    /// </summary>
    static void Hit(string collider, params int[] players) { Run(players.Select(i => "hit Player" + i + " " + collider).ToArray()); }

    /// <summary>Picks fighters 1 to 5, sets the stars won so far, and plays into the round's banner.</summary>
    static void StartMatch(int myStars = 0, int opponentStars = 0)
    {
        // Stars are written after picking and before StartBtn so the round reads them; for
        // example, 2 and 1 give the Round4 banner, one past their sum.
        Pick(1, 2, 3, 4, 5);
        GameManagerScript.myTeamStarsCount = myStars;
        GameManagerScript.opponentTeamStarsCount = opponentStars;
        Run("click StartBtn", "wait 3");
    }

    [Fact]
    public void PickingFiveOpensTheStartPanelASixthIsRefusedAndUntickingReturnsTheFighter()
    {
        Pick(1, 2, 3, 4, 5);
        Assert.NotNull(Find("StartGamePanel"));
        // The five picked names match the first five of Scenes.Fighters, in pick order, and all
        // ten fighters remain in allCharacters.
        Assert.Equal(Scenes.Fighters.Take(5), GameManagerScript.dispSpritesName.Cast<string>());
        Assert.Equal(10, Manager.allCharacters.Count);

        // A sixth pick is refused: its tick keeps the unselected sprite and the count stays at 5,
        // while the background still shows that fighter.
        Pick(6);
        Assert.Equal("Selection_Recovered", SpriteOf(Child("Character6", "TickMark")));
        Assert.Equal(5, GameManagerScript.dispSpritesName.Count);
        Assert.Equal("ch_6", SpriteOf(Find("BgImageSection1")));

        // Unticking fighter 2 closes the start panel, drops its name from the picks and puts its
        // image back at the end of allCharacters.
        Pick(2);
        Assert.Null(Find("StartGamePanel"));
        Assert.DoesNotContain("Big_Tex_rough1", GameManagerScript.dispSpritesName.Cast<string>());
        Assert.Equal("Big_Tex_rough1", SpriteOf(Manager.allCharacters.Last()));
    }

    [Fact]
    public void PagesLockedFightersAndEscapeMoveBetweenPanels()
    {
        // Fighters 11 to 15 are on the second page, so Character1 is gone after NextButton.
        Run("click NextButton");
        Assert.Null(Find("Character1"));
        Run("click Character11Btn");
        Assert.NotNull(Find("PurchasePanel"));
        Assert.Null(Find("CharacterSelectionPanel"));
        Run("click CrossButton");
        Assert.Null(Find("PurchasePanel"));
        // Escape on the purchase panel closes it and reopens the selection panel, as the cross
        // button does.
        Run("click Character15Btn", "key Escape");
        Assert.Null(Find("PurchasePanel"));
        Assert.NotNull(Find("CharacterSelectionPanel"));
        Run("click BackCharacterButton");
        Assert.NotNull(Find("Character1"));

        Pick(1, 2, 3, 4, 5);
        Run("click BackBtn");
        Assert.Null(Find("StartGamePanel"));
        // The short wait lets the reset finish: every tick returns to the unselected sprite and
        // the picks list empties.
        Run("key Escape", "wait 0.1");
        Assert.Equal("Selection_Recovered", SpriteOf(Child("Character1", "TickMark")));
        Assert.Empty(GameManagerScript.dispSpritesName);
    }

    [Fact]
    public void OnlyAPaidPurchaseUnlocksFighters11To15AndTheFlagIsReappliedOnOpening()
    {
        CharacterSelectionScript selection = Find("Canvas").GetComponent<CharacterSelectionScript>();
        // With billing answering unpaid, pressing Purchase leaves every lock shown and the flag at
        // 0.
        Run("click NextButton", "click Character11Btn", "click PurchaseButton");
        Assert.True(selection.lockedImages.All(l => l.activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("PurchasedItem"));

        InAppBilling.AnswerPaidForTests(true);
        Run("click PurchaseButton");
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasedItem"));
        Assert.Null(Find("PurchasePanel"));
        Assert.DoesNotContain(selection.lockedImages, l => l.activeSelf);
        Assert.True(selection.lockedCharacterTicks.All(t => t.activeSelf));

        // Reopening the selection after Escape reapplies the stored flag, so fighter 13 shows no
        // lock.
        Run("key Escape", "click NextButton");
        Assert.False(Child("Character13", "Lock").activeSelf);
    }

    [Fact]
    public void StartBtnTakesTheFirstFiveOfThePoolAsTheOpponents()
    {
        // With fighters 1, 3, 5, 7 and 9 picked, the opponents are the first five unpicked
        // fighters in pool order, and Player2 shows the second pick.
        Pick(1, 3, 5, 7, 9);
        Run("click StartBtn");
        Assert.Equal("GamePlayScene", Application.loadedLevelName);
        string[] opponents = { "Big_Tex_rough1", "Street_King_rough_1", "Goliath", "luchador", "Samson" };
        Assert.Equal(opponents, GameManagerScript.allCharctersSpritesName.Cast<string>());
        Assert.Equal(opponents, Game.players.Skip(5).Select(SpriteOf));
        Assert.Equal("Combat_kim_rough_1", SpriteOf(Find("Player2")));
    }

    [Fact]
    public void ARoundIsSetUpFromTheNamesAndTheStars()
    {
        StartMatch();
        Assert.Equal("Round1", SpriteOf(Find("RoundImage")));
        // Masses are per player: the first five belong to picks 1 to 5, the last five to the
        // opponents.
        Assert.Equal(new[] { 1, 3.2f, 0.8f, 3.4f, 1.8f, 3.3f, 2.5f, 2.2f, 0.9f, 2.9f }, Game.players.Select(p => p.rigidbody2D.mass));
        Assert.Equal("Goliath", SpriteOf(Find("Thumbnail6")));
        Assert.Equal("Round_Start", Find("Audio Source").GetComponent<AudioSource>().clip.name);

        // Program.Start resets the scene so a second match can be set up within the same test.
        Program.Start();
        StartMatch(2, 1);
        Assert.Equal("Round4", SpriteOf(Find("RoundImage")));
        // Stars are shown up to each team's count: two for us, one for the opponent.
        Assert.True(Find("MyTeamStar2").GetComponent<Image>().enabled);
        Assert.False(Find("MyTeamStar3").GetComponent<Image>().enabled);
        Assert.True(Find("OpponentTeamStar1").GetComponent<Image>().enabled);
        Assert.False(Find("OpponentTeamStar2").GetComponent<Image>().enabled);
    }

    [Fact]
    public void TiltingPushesAndTurnsTheFightersAndAShakeWakesAFrozenOne()
    {
        StartMatch();
        Assert.All(Game.players, p => Assert.Equal(0, p.rigidbody2D.velocity.y));
        // One second of rightward tilt pushes and turns every fighter and writes the direction
        // text.
        Run("tilt 1 0 0", "wait 1");
        Assert.All(Game.players, p => Assert.True(p.rigidbody2D.velocity.x > 0 && p.transform.rotation.eulerAngles.z < 0));
        Assert.Equal("Right >> 1", Game.txt.text);

        Rigidbody2D frozen = Game.players[0].rigidbody2D, second = Game.players[1].rigidbody2D;
        frozen.isKinematic = true;
        float before = second.velocity.y;
        // A y tilt of 2 shows a force of 20000 on y, wakes the kinematic fighter, and raises the
        // second fighter's y velocity by force times one step over its mass, 20000 × Engine.step /
        // 3.2.
        Run("tilt 0 2 0");
        Assert.False(frozen.isKinematic);
        Assert.Equal("(0.0, 20000.0, 0.0)", Game.forceText.text);
        Assert.Equal("more force", Game.txt1.text);
        Assert.Equal(before + 20000 * Engine.step / second.mass, second.velocity.y, 0.1f);
    }

    [Fact]
    public void KnockingTheFiveOpponentsDownWinsAStarAndTheRoundReloads()
    {
        StartMatch();
        // A floor hit starts a sound on the shared audio source.
        Hit("FloorColliders", 1);
        Assert.True(Find("Audio Source").GetComponent<AudioSource>().isPlaying);
        // Knocking all five opponents down gives one star and moves each fallen fighter under
        // OutPlayers, leaving the count at 5.
        Hit("FallCharacterDown", 6, 7, 8, 9, 10);
        Assert.Equal(1, GameManagerScript.myTeamStarsCount);
        Assert.Equal("RoundWin", SpriteOf(Find("RoundImage")));
        Assert.True(Find("MyTeamStar1").GetComponent<Image>().enabled);
        Assert.Equal("OutPlayers", Find("Player10").transform.parent.name);
        Assert.Equal("5", Find("CharacterCount").GetComponent<Text>().text);
        Assert.Equal("Samson", SpriteOf(Child("Thumbnail10", "CharacterTransparent")));

        GamePlayScript round = Game;
        // The round reloads between 5.5 and 8.5 seconds after the win: the same script instance at
        // 5.5, a new one after 3 more.
        Run("wait 5.5");
        Assert.Same(round, Game);
        Run("wait 3");
        Assert.NotSame(round, Game);
        Assert.Equal("Round2", SpriteOf(Find("RoundImage")));
        Assert.True(Find("MyTeamStar1").GetComponent<Image>().enabled);
    }

    [Fact]
    public void ThreeStarsEndTheMatchForEitherTeamAndLosingARoundShowsRoundLoss()
    {
        // At 2 stars a third win shows WinnerImage, and WinnerScreen follows within 7.5 seconds.
        StartMatch(2, 0);
        Hit("FallCharacterDown", 6, 7, 8, 9, 10);
        Assert.NotNull(Find("WinnerImage"));
        Run("wait 7.5");
        Assert.NotNull(Find("WinnerScreen"));

        Program.Start();
        // Losing a round with the opponent at one star shows RoundLoss; at two stars the loss ends
        // in LoserScreen.
        StartMatch(0, 1);
        Hit("FallCharacterDown", 1, 2, 3, 4, 5);
        Assert.Equal("RoundLoss", SpriteOf(Find("RoundImage")));

        Program.Start();
        StartMatch(0, 2);
        Hit("FallCharacterDown", 1, 2, 3, 4, 5);
        Assert.NotNull(Find("LoserScreen"));
    }

    [Fact]
    public void TheTopRopesThrowAFighterToOneOfTheirPoints()
    {
        StartMatch();
        // Either right rope point is accepted, so the test does not depend on which one is chosen.
        Hit("Collider_Up_Right", 1);
        Run("wait 2");
        Vector3 at = Find("Player1").transform.position;
        Assert.Contains(new[] { "RopeRight1", "RopeRight2" }, p => Find(p).transform.position.Equals(at));
    }

    [Fact]
    public void SideKnockOffsAndTheStageTakeFightersOutAndWinTheRound()
    {
        StartMatch();
        // A side knock-off removes the fighter from Game.players at once; a second later it is
        // either falling under gravity 200 or placed at the right fall point.
        Hit("RightCollision1", 1);
        Assert.Equal("OutPlayers", Find("Player1").transform.parent.name);
        Assert.DoesNotContain(Find("Player1"), Game.players);
        Run("wait 1");
        Rigidbody2D body = Find("Player1").rigidbody2D;
        Assert.True(body.gravityScale == 200 || body.transform.position.Equals(Find("FallCharactersRight").transform.position));

        // A stage hit freezes the fighter and turns its collider into a trigger; all five
        // opponents on the stage win the round.
        Hit("CharactersStage", 6);
        Assert.True(Find("Player6").rigidbody2D.isKinematic && Find("Player6").GetComponent<BoxCollider2D>().isTrigger);
        Hit("CharactersStage", 7, 8, 9, 10);
        Assert.Equal(1, GameManagerScript.myTeamStarsCount);
        Assert.Equal("RoundWin", SpriteOf(Find("RoundImage")));
    }

    [Fact]
    public void TwoStarsEndTheMatchOnTheStageAndTheLastFighterStandingIsFrozen()
    {
        StartMatch(1, 0);
        // The downward tilt keeps Player1 moving, so its freeze after the win is observable.
        Run("tilt 0 -1 0");
        Hit("RightCollision1", 3, 4, 5);
        Hit("LeftCollision1", 6, 7, 8, 9, 10);
        Hit("CharactersStage", 2);
        Assert.Equal(2, GameManagerScript.myTeamStarsCount);
        Assert.NotNull(Find("WinnerImage"));
        Rigidbody2D last = Find("Player1").rigidbody2D;
        Assert.NotEqual(0, last.velocity.y);
        // A tenth of a second after the winning hit, the last fighter standing is kinematic with
        // zero velocity.
        Run("wait 0.1");
        Assert.True(last.isKinematic);
        Assert.Equal(Vector3.zero, last.velocity);
    }

    [Fact]
    public void TenSecondsIntoARoundOnlySomeSideCollidersAreOn()
    {
        StartMatch();
        foreach (string side in new[] { "LeftCollision", "RightCollision" })
        {
            // At the round's start five side colliders are on for each side; after 11.5 seconds at
            // most two per side stay on.
            Assert.Equal(5, GameObject.FindGameObjectsWithTag(side).Count(g => g.GetComponent<BoxCollider2D>().enabled));
        }
        Run("wait 11.5");
        foreach (string side in new[] { "LeftCollision", "RightCollision" })
        {
            Assert.InRange(GameObject.FindGameObjectsWithTag(side).Count(g => g.GetComponent<BoxCollider2D>().enabled), 0, 2);
        }
    }

    [Fact]
    public void TheGameMenuPausesResumesRestartsAndLeaves()
    {
        StartMatch();
        AudioSource music = Find("GamePlayPanel").GetComponent<AudioSource>();
        Run("click PauseBtn");
        Assert.True(music.mute && Time.timeScale == 0 && Find("PausePanel") != null);
        // Escape toggles pause: the first press resumes music and time, the second pauses again.
        Run("key Escape");
        Assert.False(music.mute || Time.timeScale == 0);
        Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        Run("click PlayBtn");
        Assert.Equal(1, Time.timeScale);

        GamePlayScript round = Game;
        Run("click RestartBtn");
        Assert.NotSame(round, Game);
        // Stars are set by hand so the rematch can be seen zeroing them.
        GameManagerScript.myTeamStarsCount = 2;
        GameManagerScript.opponentTeamStarsCount = 1;
        round = Game;
        Run("click RematchBtn");
        Assert.NotSame(round, Game);
        Assert.Equal(0, GameManagerScript.myTeamStarsCount + GameManagerScript.opponentTeamStarsCount);
        // Exit from pause loads the menu with time scale put back to 1.
        Run("click PauseBtn", "click ExitBtn");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuSceneStartsANewMatchAndItsLevelButtonsFindNoLevel()
    {
        StartMatch(2, 1);
        // The main menu button clears both name lists and both star counts.
        Run("click MainMenuBtn", "wait 0.1");
        Assert.Empty(GameManagerScript.dispSpritesName);
        Assert.Empty(GameManagerScript.allCharctersSpritesName);
        Assert.Equal(0, GameManagerScript.myTeamStarsCount + GameManagerScript.opponentTeamStarsCount);

        GameObject canvas = Find("Canvas");
        // Level buttons in the menu find no level: the scene stays MenuScene with the same Canvas.
        Run("click RestartBtn", "click NextRound");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Same(canvas, Find("Canvas"));
    }

    [Fact]
    public void TheLogGathersOnOneObjectThatLastsAcrossScenes()
    {
        GameObject logs = Find("GUILogs");
        int lines = logs.GetComponent<DEBUG>().msg.Split('\n').Length;
        // The log object survives the scene change caused by Escape and keeps gaining lines.
        Run("key Escape");
        Assert.Same(logs, Find("GUILogs"));
        Assert.True(logs.GetComponent<DEBUG>().msg.Split('\n').Length > lines);
    }
}
