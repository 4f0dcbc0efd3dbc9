// The game's two scenes, built in code where the engine would load them from scene files, which are
// not here: just the objects, names, tags, components and fields that the scripts look up or use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as the objects, names, tags and field links that the scripts look up. Register
/// hands both builders to Application.levels, and EndFrame runs one with building set, so no
/// OnEnable runs mid-build; the finished scene's active roots are enabled afterwards.
/// </summary>
public static class Scenes
{
    /// <summary>The fighters, in the order of GamePlayScript.SetCharactersMass.</summary>
    public static readonly string[] Fighters = { "Lil_Flash", "Big_Tex_rough1", "Combat_kim_rough_1", "Street_King_rough_1", "Ghettoaman", "Goliath", "Legion", "luchador", "Mandy_Meurte_rough_1", "Samson", "Beyond", "Bruise", "MrRox", "Wound", "Mammoth" };

    public static void Register()
    {
        // Assigning by key means a second Register replaces the builders instead of throwing;
        // LoadLevel of any other name prints the build-settings message and loads nothing.
        Application.levels["MenuScene"] = Menu;
        Application.levels["GamePlayScene"] = GamePlay;
    }

    /// <summary>
    /// The parent is set before SetActive, so activeInHierarchy already accounts for it. An object
    /// made with active false, or under such an object, is skipped by GameObject.Find, the tag
    /// lookups and FindObjectsOfType.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static Image Picture(string name, GameObject parent, Sprite sprite, string tag = "Untagged")
    {
        Image image = Make(name, parent, tag).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>A text, or a button, which shows its name.</summary>
    static GameObject Label(string name, GameObject parent = null, string text = null, bool active = true)
    {
        GameObject go = Make(name, parent, active: active);
        go.AddComponent<Text>().text = text ?? name;
        return go;
    }

    static GameObject Point(string name, float x, float y)
    {
        GameObject go = Make(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static void Menu()
    {
        GameManagerScript manager = Make("MainCamera", tag: "MainCamera").AddComponent<GameManagerScript>();
        GameObject canvas = Make("Canvas");
        CharacterSelectionScript selection = canvas.AddComponent<CharacterSelectionScript>();
        selection.characterSelectionPanel = Make("CharacterSelectionPanel", canvas);
        GameObject free = selection.charcterSelectionPanelFree = Make("FreeCharacters", selection.characterSelectionPanel);
        GameObject paid = selection.charcterSelectionPanelPaid = Make("PaidCharacters", selection.characterSelectionPanel);
        Label("NextButton", free);
        Label("BackCharacterButton", paid);
        // StartGamePanel and PurchasePanel begin inactive, so their buttons cannot be found or
        // tapped until a script switches the panel on.
        selection.startGamePanel = Make("StartGamePanel", canvas, active: false);
        selection.startBtn = Label("StartBtn", selection.startGamePanel);
        selection.backBtn = Label("BackBtn", selection.startGamePanel);
        selection.purchasePanel = Make("PurchasePanel", canvas, active: false);
        Label("PurchaseButton", selection.purchasePanel);
        Label("CrossButton", selection.purchasePanel);
        selection.bgImageSection1 = Picture("BgImageSection1", canvas, null).gameObject;
        selection.bgImageSection2 = Picture("BgImageSection2", canvas, null).gameObject;
        selection.lockedImages = new List<GameObject>();
        selection.lockedCharacterTicks = new List<GameObject>();
        manager.allCharacters = new List<GameObject>();
        // Five slots, all null at the start: Count is 5, not 0.
        manager.displaySprites = new List<GameObject>(new GameObject[5]);
        // Characters 1 to 10 go under FreeCharacters and 11 to 15 under PaidCharacters. For i = 12
        // the parent is PaidCharacters and the image is Characters/Bruise; its tick becomes entry
        // 1 of lockedCharacterTicks and its Lock label entry 1 of lockedImages.
        for (int i = 1; i <= 15; i++)
        {
            GameObject fighter = Make("Character" + i, i <= 10 ? free : paid);
            // Resources.Load gives null when no matching file is found, so a tick or character
            // image can end up with no sprite.
            GameObject tick = Picture("TickMark", fighter, Resources.Load<Sprite>("OtherSprites/Selection_Recovered"), "Tick").gameObject;
            manager.allCharacters.Add(Picture("CharacterImage", fighter, Resources.Load<Sprite>("Characters/" + Fighters[i - 1]), "CharacterImage").gameObject);
            Make("CharacterSelection", fighter, active: false);
            Label("Character" + i + "Btn", fighter);
            // Only the paid fighters get a Lock label and start with the tick off. Because
            // building is set, switching the tick off here calls no OnEnable.
            if (i > 10)
            {
                selection.lockedImages.Add(Label("Lock", fighter));
                tick.SetActive(false);
                selection.lockedCharacterTicks.Add(tick);
            }
        }
        // A second list holding the same objects, so adding to or removing from one leaves the
        // other unchanged.
        manager.totalCharacters = new List<GameObject>(manager.allCharacters);
        Make("InApp").AddComponent<InAppPurchaseScript>().characterSelectionScript = selection;
    }

    static void GamePlay()
    {
        Make("MainCamera", tag: "MainCamera");
        Make("Audio Source").AddComponent<AudioSource>();
        Make("OutPlayers");
        GameObject ring = Make("Players");
        // Added, then switched off: while building, setting enabled calls no OnEnable, and
        // Engine.Frame skips a disabled script for Start, Update and coroutines.
        ring.AddComponent<test>().enabled = false;
        Make("GameObject");
        GameObject panel = Make("GamePlayPanel");
        GamePlayScript game = panel.AddComponent<GamePlayScript>();
        panel.AddComponent<AudioSource>();
        GamePlayMenuScript menu = Make("GamePlayMenu").AddComponent<GamePlayMenuScript>();
        menu.pauseBtn = Label("PauseBtn");
        // PlayBtn hangs under the inactive PausePanel, so it can be found only once the panel is
        // on.
        menu.pausePanel = Make("PausePanel", active: false);
        menu.playBtn = Label("PlayBtn", menu.pausePanel);

        game.roundImage = Picture("RoundImage", null, Resources.Load<Sprite>("OtherSprites/Round1")).gameObject;
        game.roundImage.SetActive(false);
        game.winnerImage = Label("WinnerImage", text: "Winner", active: false);
        game.winnerScreen = Label("WinnerScreen", text: "You won the match", active: false);
        game.loserScreen = Label("LoserScreen", text: "You lost the match", active: false);
        game.txt = Label("Txt", text: "").GetComponent<Text>();
        game.txt1 = Label("Txt1", text: "").GetComponent<Text>();
        game.forceText = Label("ForceText", text: "").GetComponent<Text>();
        Text count = Label("CharacterCount", text: "").GetComponent<Text>();
        Text winner = Label("WinnerText", text: "").GetComponent<Text>();
        Text winnerTeam = Label("WinnerTeamText", text: "").GetComponent<Text>();
        Text collider = Label("ColText", text: "").GetComponent<Text>();
        Sprite star = new Sprite { name = "Star" };
        foreach (string team in new[] { "MyTeam", "OpponentTeam", "Stars" })
        {
            // Makes MyTeamStar1 to 3, OpponentTeamStar1 to 3 and StarsStar1 to 3, each tagged with
            // its team and sharing one Sprite. The images are off, which hides them from Show but
            // not from the tag lookups, since those check only activeInHierarchy.
            for (int i = 1; i <= 3; i++) Picture(team + "Star" + i, null, star, team).enabled = false;
        }
        List<Image> thumbNails = new List<Image>();
        for (int i = 1; i <= 10; i++)
        {
            thumbNails.Add(Picture("Thumbnail" + i, null, null));
            // Each thumbnail has a fully transparent CharacterTransparent child (alpha 0).
            Picture("CharacterTransparent", thumbNails[i - 1].gameObject, null).color = new Color(1, 1, 1, 0);
        }
        // GamePlayScript gets the same thumbnails as GameObjects, in the same order, with
        // Thumbnail1 first.
        game.thumbNails = thumbNails.Select(t => t.gameObject).ToList();

        Transform winnerPos = Point("WinnerPos", 0, 3).transform;
        GameObject fallRight = Point("FallCharactersRight", 8, -6), fallLeft = Point("FallCharactersLeft", -8, -6);
        GameObject[] ropeRight = { Point("RopeRight1", 5, 2), Point("RopeRight2", 6, 0) };
        GameObject[] ropeLeft = { Point("RopeLeft1", -5, 2), Point("RopeLeft2", -6, 0) };
        // Each of these three objects has its tag as its name, plus a collider, so the host's hit
        // command can name it.
        foreach (string tag in new[] { "FloorColliders", "FallCharacterDown", "CharactersStage" }) Make(tag, tag: tag).AddComponent<BoxCollider2D>();
        Make("Collider_Up_Right").AddComponent<BoxCollider2D>();
        Make("Collider_Up_Left").AddComponent<BoxCollider2D>();
        for (int i = 1; i <= 5; i++)
        {
            Make("LeftCollision" + i, tag: "LeftCollision").AddComponent<BoxCollider2D>();
            Make("RightCollision" + i, tag: "RightCollision").AddComponent<BoxCollider2D>();
        }

        game.players = new List<GameObject>();
        // Ten fighters under Players, one unit apart: x = i - 5.5 puts Player1 at -4.5 and
        // Player10 at 4.5.
        for (int i = 1; i <= 10; i++)
        {
            GameObject fighter = Make("Player" + i, ring);
            fighter.transform.position = new Vector3(i - 5.5f, 0, 0);
            fighter.AddComponent<Image>();
            // The Rigidbody2D makes this object a fighter for the hit command. It also puts it in
            // Show's list of bodies instead of its list of images and texts.
            fighter.AddComponent<Rigidbody2D>();
            fighter.AddComponent<BoxCollider2D>();
            // All ten fighters' two collision scripts hold the same texts, thumbnails, rope
            // points, fall points and winner position.
            CollisionScript collision = fighter.AddComponent<CollisionScript>();
            collision.thumbNails = thumbNails;
            collision.characterCount = count;
            collision.winnerPos = winnerPos;
            collision.winnrText = winner;
            collision.winnerTeamText = winnerTeam;
            collision.fallCharacterDownRight = fallRight;
            collision.fallCharacterDownLeft = fallLeft;
            collision.rightObjs = ropeRight;
            collision.leftObjs = ropeLeft;
            CharacterCollisionScript knockOff = fighter.AddComponent<CharacterCollisionScript>();
            knockOff.winnerPos = winnerPos;
            knockOff.fallCharactersRight = fallRight.transform;
            knockOff.fallCharactersLeft = fallLeft.transform;
            knockOff.colText = collider;
            knockOff.charCounterText = count;
            knockOff.winnrText = winner;
            knockOff.winnerTeamText = winnerTeam;
            knockOff.thumbNails = thumbNails;
            game.players.Add(fighter);
        }
    }
}
