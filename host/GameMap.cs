// Builds GameScene's world map the way the Unity scene holds it: "LevelSelectState" with WorldManager and
// the 8 worlds (child 0 the button, child 1 the LevelStatManager with its 8 levels, child 3 the star
// flowers), the back button, the world moods with their scenery, the turning background, each world's TheDream,
// the selection wheel (WorldControllerSelection), WorldTouch, and the SoundController that plays the
// map's sounds. The 64 levels' data comes from the rule in Level(). GameScene joins GameGUI to
// WorldManager and to WorldControllerSelection.
using System.Collections.Generic;
using GenericUI;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameMap
{
    public const int Worlds = 8, Levels = 8;

    public static void Build()
    {
        Sounds();
        GameObject root = Make("LevelSelectState", null, typeof(WorldManager), typeof(GameColours));
        WorldManager wm = root.GetComponent<WorldManager>();
        root.GetComponent<GameColours>().levelRingColour = new Color(1f, 0.85f, 0.3f, 1f);
        // The background turns and cross-fades through one image per world's mood.
        GameObject background = UI("Background", root.transform, typeof(Image), typeof(DynamicBackground));
        var moodImages = new List<RectTransform>();
        for (int w = 0; w < Worlds; w++) moodImages.Add((RectTransform)UI("MoodImage" + w, background.transform, typeof(Image)).transform);
        background.GetComponent<DynamicBackground>().moodRects = moodImages;

        LevelMoodsManager moods = Moods(root.transform, out EnvironmentObj[][] scenery);
        Transform dreams = Make("Dreams", null).transform;
        DreamParent dreamParent = Make("DreamParent", null, typeof(AudioSource), typeof(Animator), typeof(DreamParent)).GetComponent<DreamParent>();
        dreamParent.GetComponent<AudioSource>().clip = new AudioClip("DreamLoop", 30f);
        dreamParent.defaultDreamTime = 3f;
        dreamParent.Set("dreamShowParent", Make("Showing", dreamParent.transform).transform).Set("dreamHiddentParent", dreams)
            .Set("dreamBubbleAnim", dreamParent.GetComponent<Animator>()).Set("aSource", dreamParent.GetComponent<AudioSource>());
        var worlds = new World[Worlds];
        var theDreams = new TheDream[Worlds];
        Transform worldsParent = UI("Worlds", root.transform).transform;
        for (int w = 0; w < Worlds; w++)
        {
            TheDream dream = theDreams[w] = Make("Dream" + w, dreams, typeof(Animator), typeof(TheDream)).GetComponent<TheDream>();
            dream.Set("_Anim", dream.GetComponent<Animator>()).Set("_LevelDreams", Dreams(w));
            worlds[w] = World(w, worldsParent, dream);
        }
        dreamParent.Set("dreams", theDreams);
        wm.Set("_DreamParent", dreamParent);

        GameObject back = Make("Back", root.transform, typeof(WorldBackButton));
        GenericUIPanel backPanel = Panel("Button", back.transform);
        backPanel.gameObject.AddComponent<Button>();
        GenericUIButton backButton = backPanel.gameObject.AddComponent<GenericUIButton>();
        Label("Text", backPanel.transform, "map_back");
        back.GetComponent<WorldBackButton>().Set("_btn", backButton).Set("_panel", backPanel);

        GameObject wheel = Make("WorldSelection", root.transform, typeof(Animator), typeof(WorldControllerSelection));
        WorldControllerSelection selection = wheel.GetComponent<WorldControllerSelection>();
        selection.Set("WorldManager", wm).Set("animator", wheel.GetComponent<Animator>());
        selection.rotationSpeed = 8f;
        selection.rotationTransform = Make("Cursor", wheel.transform).transform;

        var items = new WorldTouch.WorldItems[Worlds];
        for (int w = 0; w < Worlds; w++) items[w].EnvironmentObj = scenery[w];
        // The statues and the heroines that WorldTouch also taps belong to the round's objects.
        Make("WorldTouch", root.transform, typeof(WorldTouch)).GetComponent<WorldTouch>()
            .Set("WorldManager", wm).Set("worldMushroomItems", items).Set("statues", new GoalCounter[0]).Set("ruyas", new TORTEVO[0]);

        var flowers = new Sprite[4];
        for (int i = 0; i < flowers.Length; i++) flowers[i] = new Sprite("flower" + i);
        var worldSprites = new Sprite[Worlds];
        var worldNames = new string[Worlds];
        for (int w = 0; w < Worlds; w++) { worldSprites[w] = new Sprite("world" + w); worldNames[w] = "world_number_" + w; }
        wm.Worlds = worlds;
        wm.flowerStars = flowers;
        wm._LevelMoodsManager = moods;
        wm.Set("worldSprites", worldSprites).Set("worldNumValues", worldNames).Set("_BackButton", back.GetComponent<WorldBackButton>())
            .Set("_Selection", selection);
    }

    /// <summary>The SoundController with the clip tables the scripts play by id: sound effects 0 to 68,
    /// music 0 to 3, and ambience 0 to 9 (one per world, 9 is the silence that stops it).</summary>
    static void Sounds()
    {
        SoundController sound = Make("SoundController", null, typeof(SoundController)).GetComponent<SoundController>();
        sound.SFXCount = 69;
        sound.SFXSounds = new SoundController.SFXSound[sound.SFXCount];
        for (int i = 0; i < sound.SFXCount; i++)
            sound.SFXSounds[i] = new SoundController.SFXSound { clipID = i, Name = "sfx" + i, SoundClip = Resources.Load("SFX/sfx" + i) as AudioClip };
        sound.MusicCount = 4;
        sound.MusicClips = new SoundController.MusicSound[sound.MusicCount];
        for (int i = 0; i < sound.MusicCount; i++)
            sound.MusicClips[i] = new SoundController.MusicSound { clipID = i, Name = "music" + i, audioResourceURL = "SFX/Music/music" + i };
        sound.AmbienceBGCount = 10;
        sound.AmbienceClips = new SoundController.AmbienceSound[sound.AmbienceBGCount];
        for (int i = 0; i < sound.AmbienceBGCount; i++)
            sound.AmbienceClips[i] = new SoundController.AmbienceSound { clipID = i, Name = "ambience" + i, audioResourceURL = "SFX/Ambience/ambience" + i };
    }

    /// <summary>LevelMoodsManager with one MoodBase per world. Each mood's scenery is 8 tappable
    /// mushrooms (EnvironmentObj) under a parent that plays their sounds.</summary>
    static LevelMoodsManager Moods(Transform root, out EnvironmentObj[][] scenery)
    {
        GameObject g = Make("Moods", root, typeof(AudioSource), typeof(LevelMoodsManager));
        LevelMoodsManager manager = g.GetComponent<LevelMoodsManager>();
        AudioSource start = g.GetComponent<AudioSource>();
        start.clip = Resources.Load("SFX/Ambience/start") as AudioClip;
        start.loop = true;
        manager.aSource = start;
        manager.AmbientSound = SoundPlayer("Ambience", g.transform, PlaySoundChild._Type.Ambience);
        manager.GameSoundChild = SoundPlayer("SFX", g.transform, PlaySoundChild._Type.SFX);
        manager.GameMusicChild = SoundPlayer("Music", g.transform, PlaySoundChild._Type.CustomMusic);
        manager.musicURL = "SFX/Music/";
        manager.worldClipsURL = new string[Worlds];
        manager.defaultMat = new Material("default");

        var moods = new MoodBase[Worlds];
        scenery = new EnvironmentObj[Worlds][];
        for (int w = 0; w < Worlds; w++)
        {
            manager.worldClipsURL[w] = "world" + w;
            GameObject m = UI("Mood" + w, g.transform, typeof(Animator), typeof(MoodBase));
            moods[w] = m.GetComponent<MoodBase>();
            moods[w].MoodID = "world" + w;
            moods[w]._Anim = m.GetComponent<Animator>();
            moods[w]._WorldProgressAnim = Make("Progress", m.transform, typeof(Animator)).GetComponent<Animator>();
            moods[w].mushroomParent = UI("Scenery", m.transform, typeof(PlaySoundChild)).transform;
            moods[w].mushroomParent.GetComponent<PlaySoundChild>().SingleUse = false;
            scenery[w] = new EnvironmentObj[Levels];
            for (int i = 0; i < Levels; i++)
            {
                GameObject s = UI("Mushroom" + i, moods[w].mushroomParent, typeof(Animator), typeof(EnvironmentObj));
                s.tag = "Mushroom";
                scenery[w][i] = s.GetComponent<EnvironmentObj>();
            }
        }
        manager.Set("moods", moods);
        return manager;
    }


    /// <summary>The dreams of a world: its level 2 shows one after a win, its level 5 one at the start.</summary>
    static List<LevelDream> Dreams(int w)
    {
        var dreams = new List<LevelDream>();
        foreach (int n in new[] { 2, 5 })
            dreams.Add(new LevelDream { levelNumber = (DreamLevelNumber)n, dreamNumber = (DreamNumber)((w + n) % 8), dreamButtonIcon = new Sprite("dream" + n), dreamTime = 3f, angle = 45f * n, playAtStart = n == 5 });
        return dreams;
    }

    /// <summary>One world: child 0 the button, child 1 the levels, child 2 its decoration, child 3 the
    /// star flowers shown in Level mode.</summary>
    static World World(int w, Transform parent, TheDream dream)
    {
        GameObject g = UI("World" + w, parent, typeof(World));
        World world = g.GetComponent<World>();
        world.worldBtnColour = new Color(0.4f + 0.6f * (w % 2), 0.3f + 0.1f * w, 1f - 0.1f * w);
        world.worldPetalColour = Color.Lerp(world.worldBtnColour, Color.white, 0.5f);
        world.Set("hasSnow", w == 6);

        GameObject b = UI("Button", g.transform, typeof(Button), typeof(Animator), typeof(CanvasGroup), typeof(WorldSelectionBTNPrefab));
        WorldSelectionBTNPrefab btn = b.GetComponent<WorldSelectionBTNPrefab>();
        btn._WorldText = UI("Text", b.transform, typeof(Text), typeof(DelayLocalisedText)).GetComponent<Text>();
        btn._WorldText.GetComponent<DelayLocalisedText>().key = "world_number_";
        btn._Anim = b.GetComponent<Animator>();
        btn.defaultPetalWhite = btn.defaultRingWhite = Color.white;
        btn._Lock = UI("Lock", b.transform);
        btn.smallLockIcon = Hidden(UI("SmallLock", b.transform));
        GameObject petals = UI("Petals", b.transform, typeof(CanvasGroup));
        var completed = new GameObject[3];
        for (int i = 0; i < 3; i++) completed[i] = UI("Petal" + (i + 1), petals.transform, typeof(Image));
        GameObject dreamObj = UI("Dream", b.transform);
        GameObject rotation = UI("Rotation", dreamObj.transform);
        btn.Set("worldImage", UI("Image", b.transform, typeof(Image)).GetComponent<Image>())
            .Set("_LevelCompleted", UI("Completed", b.transform)).Set("_Unlocked", UI("Unlocked", b.transform))
            .Set("_unPurchased", UI("UnPurchased", b.transform)).Set("frame", b.GetComponent<CanvasGroup>())
            .Set("worldFlowerless", UI("Flowerless", b.transform, typeof(Image)))
            .Set("wordldWithFullFlowers", UI("FullFlowers", b.transform, typeof(Image)))
            .Set("ring", UI("Ring", b.transform, typeof(Image)).GetComponent<Image>())
            .Set("completedPetals", completed).Set("completedPetalsDefault", UI("PetalDefault", petals.transform, typeof(Image)))
            .Set("cG", petals.GetComponent<CanvasGroup>())
            .Set("worldUnlockPs", UI("UnlockParticles", b.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>())
            .Set("dreamGameObject", dreamObj.transform).Set("dreamRotation", rotation.transform)
            .Set("dreamOutlines", new[] { UI("Outline", rotation.transform, typeof(Image)) })
            .Set("dreamIcon", UI("Icon", rotation.transform, typeof(Image)).GetComponent<Image>())
            .Set("dreamButton", UI("DreamButton", dreamObj.transform, typeof(Button)).GetComponent<Button>());

        GameObject levels = Make("Levels", g.transform, typeof(LevelStatManager));
        levels.GetComponent<LevelStatManager>()._TheDream = dream;
        for (int i = 0; i < Levels; i++)
        {
            GameObject l = Make("Level" + i, levels.transform, typeof(LevelStat));
            l.tag = "Level";
            Level(l.GetComponent<LevelStat>(), w, i);
        }

        UI("Decor", g.transform);

        GameObject stars = UI("StarFlowers", g.transform, typeof(PlaySoundChild), typeof(StarFlowerLevel));
        stars.GetComponent<PlaySoundChild>().SingleUse = false;
        var flowers = new StarFlowerLevel.Flower[3];
        for (int i = 0; i < flowers.Length; i++)
        {
            GameObject f = UI("Flower" + i, stars.transform, typeof(Image), typeof(Animator));
            flowers[i] = new StarFlowerLevel.Flower { flower = f.GetComponent<Image>(), _Anim = f.GetComponent<Animator>(), flowerObj = f,
                ps = UI("Particles", f.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
        }
        stars.GetComponent<StarFlowerLevel>().Set("_Flowers", flowers).Set("defaultParent", stars.transform)
            .Set("sfx", stars.GetComponent<PlaySoundChild>());
        return world;
    }

    /// <summary>
    /// The levels that start from a layout beside the rule: world 0's level 4 has cells out of play
    /// and turning tiles (a seed landing on the left one slides left, on the right one right), its
    /// level 6 thick ice (two and three layers), and world 2's level 0 opens on a board whose one free
    /// cell, once thrown into, leaves no Z to trace, so the board shuffles.
    /// </summary>
    public static readonly List<GridLevel.Layout> Layouts = new List<GridLevel.Layout>
    {
        new GridLevel.Layout { world = 0, level = 4, states = new[] { "2008090" }, rows = new[] { ".1..2..", "02..3..", "13..0.." } },
        new GridLevel.Layout { world = 0, level = 6, states = new[] { "5656565" }, rows = new[] { "0011223", "0011223", "0123301" } },
        new GridLevel.Layout { world = 2, level = 0, rows = new[] { "0323011", "1200302", "2030131", "1130001", ".331203" }, shapes = "1" },
    };

    /// <summary>
    /// The rule for level n (0 to 7) of world w. The actual level id runs 1 to 64. The first four levels
    /// use three colours (red, blue, purple), the rest add green. Levels 0-2 are easy, 3-5 medium, 6-7
    /// hard: swipes grow with the world from 16 (easy), 11 (medium) or 6 (hard), colour targets from 3
    /// to 7 with world and level. Bubbles come on odd levels from world 2, glass on levels 2 and 5 from
    /// world 4 (red and purple statues iced). World 0 uses only the short shapes, world 1 leaves out Z.
    /// </summary>
    static void Level(LevelStat level, int w, int n)
    {
        int id = w * Levels + n;
        bool green = id >= 4;
        var excluded = new List<string>();
        if (w <= 1) excluded.Add("Z");
        if (w == 0) excluded.AddRange(new[] { "Square", "Line", "L" });
        level.Set("worldID", w).Set("levelID", n).Set("actualLvlID", id + 1).Set("_difficulty", (LevelStat.difficulty)(n * 3 / Levels))
            .Set("hasColOne", true).Set("hasColTwo", true).Set("hasColThree", true).Set("hasColFour", green)
            .Set("shapesNOTToInclude", excluded);

        int target = 3 + w / 2 + n / 4;
        var round = new LevelStatManager.RoundStats { NumberOfSwipes = 16 - 5 * (n * 3 / Levels) + w };
        round.Set("colour1", target).Set("colour2", target).Set("colour3", target).Set("colour4", green ? target : 0);
        round.SetBubbles(w >= 2 && n % 2 == 1 ? 1 + w / 3 : 0);
        bool glass = w >= 4 && n % 3 == 2;
        round.SetGlass(glass ? 2 : 0, glass ? new[] { 1, 0, 1, 0 } : new[] { 0, 0, 0, 0 });
        level.rounds = new[] { round };
    }
}
