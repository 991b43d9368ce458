// Builds GameScene's board and round the way the Unity scene holds them: the GameManager object (Game,
// GameManager) and the GameMode that sets rounds going, RoundManager with RoundManagerChecks, the Board
// (XManager, GridRestructure, ShuffleManager) with its cell and seed prefabs, the Shapes (ShapeManager,
// ShapeSwipe), the swipe line (XLine), the cannon with its launchers, the cursor with its tutorial
// prompts, the four statues (Goal and its GoalCounters), Score, the star flowers, the two heroines and
// the round's UI (swipe counter, target shape). Runs after GameMap.Build: it looks up the scene's camera
// and the WorldManager.
using System;
using Camera_Control;
using Game_Control.Controller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds GameScene's round objects and wires them to each other. Every object comes from Make, UI
/// or Prefab, so it starts inactive, and nothing here calls Finish: the objects stay inactive until
/// Build.Finish runs. Fields are set either by plain assignment or by Build.Set, which finds a
/// field or property by name, private ones included, and returns the component so calls can chain.
/// Objects are made first, roughly section by section, and the cross-references among the managers
/// are set last, once every object they name exists. Arrays that follow Colours keep its index
/// order throughout, so index c means the same colour for statues, materials, sprites and critters.
/// </summary>
static class GameBoard
{
    /// <summary>Seed colours in colour order (LevelStat: 1 red, 2 blue, 3 purple, 4 green).</summary>
    static readonly string[] Colours = { "Red", "Blue", "Purple", "Green" };
    /// <summary>
    /// Rows and Columns go to XManager, giving 5 × 7 = 35 cells. HornFlowers sizes both Tortevo's
    /// horn and the flower points, so the two sets pair one to one.
    /// </summary>
    const int Rows = 5, Columns = 7, HornFlowers = 30;
    /// <summary>
    /// Used for the cell collider size, for the grid origin and for Ruya's x offset (0.35).
    /// </summary>
    const float CellSize = 0.7f;

    /// <summary>
    /// A null root leaves every top-level object at the scene root.
    /// </summary>
    public static void Build(Transform root = null)
    {
        // Needs a camera that already exists. With none, Find returns null and the next line
        // throws a NullReferenceException.
        Camera cam = Find<Camera>();
        // MainCamera is added only when it is missing, so the camera never carries two.
        if (!cam.GetComponent<MainCamera>()) cam.gameObject.AddComponent<MainCamera>();
        // One camera fills both the perspective and the orthographic slot of CameraTools.
        cam.gameObject.AddComponent<CameraTools>().Set("_PerspCam", cam).Set("_OrthCam", cam);
        // The camera's animator, existing or new, is the one Ruya later gets as _CamAnim.
        Animator camAnim = cam.GetComponent<Animator>() ?? cam.gameObject.AddComponent<Animator>();

        GameObject gm = Make("GameManager", root, typeof(GameManager));
        Game game = gm.GetComponent<Game>();
        GameManager manager = gm.GetComponent<GameManager>();
        GameMode mode = Make("GameMode", root, typeof(GameMode)).GetComponent<GameMode>();
        // RoundManager and its checks share one object; they are pointed at each other near the
        // end of Build.
        GameObject rmObj = Make("RoundManager", root, typeof(RoundManager), typeof(RoundManagerChecks));
        RoundManager rm = rmObj.GetComponent<RoundManager>();
        RoundManagerChecks rmc = rmObj.GetComponent<RoundManagerChecks>();

        SoundBehaviours sounds = Make("Sounds", root, typeof(AudioSource), typeof(SoundBehaviours)).GetComponent<SoundBehaviours>();
        // The AudioSource added with SoundBehaviours doubles as its splat source.
        sounds.splatSource = sounds.GetComponent<AudioSource>();
        // SoundPlayer sets SingleUse to false, so these players stay after their first sound.
        sounds.playSoundChild = SoundPlayer("SFX", sounds.transform, PlaySoundChild._Type.SFX);
        sounds.playVoiceSoundChild = SoundPlayer("Voice", sounds.transform, PlaySoundChild._Type.CustomSFX);
        sounds.splat = new AudioClip("splat", 0.5f);
        // Clips gives indexed names, e.g. pop0 to pop4 for this call.
        sounds.pops = Clips("pop", 5);
        sounds.splats = Clips("splat", 4);
        sounds.voices = Clips("voice", 3);
        // sfx is reused by Score, GridRestructure and RoundManager; music goes only to Game as
        // playMusicChild.
        PlaySoundChild sfx = sounds.playSoundChild, music = SoundPlayer("Music", sounds.transform, PlaySoundChild._Type.Music);

        // The board: cells are laid out from Grid (row 0 at the bottom), seeds wait under Seeds.
        GameObject board = Make("Board", root, typeof(XManager), typeof(GridRestructure), typeof(ShuffleManager));
        XManager xman = board.GetComponent<XManager>();
        GridRestructure restructure = board.GetComponent<GridRestructure>();
        ShuffleManager shuffle = board.GetComponent<ShuffleManager>();
        Transform grid = Make("Grid", board.transform).transform;
        // x = -(7 - 1) × 0.7 / 2 = -2.1. Seven columns spaced 0.7 apart from there span -2.1 to
        // 2.1, centred on x 0.
        grid.position = new Vector3(-(Columns - 1) * CellSize / 2, -3.2f, 0);
        GameObject shapes = Make("Shapes", root, typeof(ShapeManager));
        ShapeManager shapeManager = shapes.GetComponent<ShapeManager>();
        ShapeSwipe swipe = shapes.GetComponent<ShapeSwipe>();

        // The heroines: Ruya plays in the round and throws from her hand, Tortevo carries the flowers.
        GameObject ruyaObj = Make("Ruya", root, typeof(Animator), typeof(PerlinShake), typeof(TortevoInGame));
        // Half a cell right of centre, so x 0.35, y 1.2.
        ruyaObj.transform.position = new Vector3(CellSize / 2, 1.2f, 0);
        TortevoInGame ruya = ruyaObj.GetComponent<TortevoInGame>();
        // Hand is shared: XManager's seedHand, the star flowers' ruyasHand, and the cannon's
        // position.
        Transform hand = Make("Hand", ruyaObj.transform).transform;
        ruya._Anim = ruyaObj.GetComponent<Animator>();
        ruya._CamAnim = camAnim;
        ruya.goalObj = Make("GoalPoint", ruyaObj.transform).transform;
        // Set walks up base types, so a private field declared on a base class is found as well.
        ruya.Set("_SnowAnim", Make("Snow", ruyaObj.transform, typeof(Animator)).GetComponent<Animator>());
        // Made here because Points, called while Score is built, needs Tortevo to exist.
        TortevoInWorld tortevo = MakeTortevo(root);

        // The round's UI: swipes left and the shape to trace next.
        Transform ui = UI("RoundUI", root).transform;
        GameObject counterObj = UI("SwipeCounter", ui, typeof(Animator), typeof(UISwipeCounter));
        UISwipeCounter counter = counterObj.GetComponent<UISwipeCounter>();
        // The counter's Animator also becomes Ruya's _SwipeCountAnim on the next line.
        counter.Set("countText", UI("Count", counterObj.transform, typeof(Text)).GetComponent<Text>()).Set("_Anim", counterObj.GetComponent<Animator>());
        ruya._SwipeCountAnim = counterObj.GetComponent<Animator>();
        GameObject targetObj = UI("TargetShape", ui, typeof(Animator), typeof(UITargetShape));
        UITargetShape target = targetObj.GetComponent<UITargetShape>();
        var shapeSprites = new Sprite[ShapeManager._ShapeNames.Length];
        // One sprite per shape name at the same index, e.g. a name N gives the sprite "shapeN".
        for (int i = 0; i < shapeSprites.Length; i++) shapeSprites[i] = new Sprite("shape" + ShapeManager._ShapeNames[i]);
        target.Set("_Anim", targetObj.GetComponent<Animator>()).Set("shapeSprites", shapeSprites)
            .Set("shapeImage", UI("Image", targetObj.transform, typeof(Image)).GetComponent<Image>())
            .Set("shapeText", UI("Name", targetObj.transform, typeof(Text)).GetComponent<Text>());

        // The swipe line: one placeholder trail per step, shared by the four colours' sets.
        GameObject lineObj = Make("XLine", root, typeof(XLine), typeof(LineColours));
        XLine line = lineObj.GetComponent<XLine>();
        LineColours lineCols = lineObj.GetComponent<LineColours>();
        lineCols._Line = Make("Line", lineObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
        line._LineCols = lineCols;
        // Line materials follow Colours, e.g. index 0 is "RedLine".
        lineCols.Set("colourMaterials", Array.ConvertAll(Colours, c => new Material(c + "Line")));
        line.fingerParent = Make("Finger", lineObj.transform).transform;
        ParticleSystem finger = line.fingerParent.gameObject.AddComponent<ParticleSystem>();
        // One particle system fills all four colour slots.
        line.fingerPs = new[] { finger, finger, finger, finger };
        var trails = new ParticleSystem[5];
        for (int i = 0; i < trails.Length; i++) trails[i] = Make("Trail" + i, lineObj.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The chained assignment puts the same five-element array in all four colour fields, so
        // each colour's trail set is the same objects.
        line.RedFingerLinePS = line.BlueFingerLinePS = line.PurpleFingerLinePS = line.TurquiseFingerLinePS = trails;

        // The statues, one per colour, each with the collider its spirits fly to and its flowers.
        GameObject statues = UI("Statues", root, typeof(Goal));
        Goal goal = statues.GetComponent<Goal>();
        var counters = new GoalCounter[4];
        var spirits = new SpiritCollider[4];
        var flowerSpawns = new FlowerSpawnLogic[4];
        for (int c = 0; c < 4; c++)
        {
            // Each statue holds its counter, its spirit collider and the BoxCollider2D the spirits
            // aim at.
            GameObject s = UI(Colours[c], statues.transform, typeof(Animator), typeof(EventTrigger), typeof(BoxCollider2D), typeof(GoalCounter), typeof(SpiritCollider));
            // c = 0 to 3 gives x -2.1, -0.7, 0.7 and 2.1 at y 3.5.
            s.transform.position = new Vector3(-2.1f + 1.4f * c, 3.5f, 0);
            counters[c] = s.GetComponent<GoalCounter>();
            counters[c]._AnimNew = s.GetComponent<Animator>();
            counters[c].goalText = UI("Count", s.transform, typeof(Text)).GetComponent<Text>();
            counters[c].Set("_icePS", Make("Ice", s.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            spirits[c] = s.GetComponent<SpiritCollider>();
            // The spirit collider reports to the counter of the same colour.
            spirits[c]._Goal = counters[c];
            spirits[c]._collider2d = s.GetComponent<BoxCollider2D>();
            GameObject f = Make("Flowers", s.transform, typeof(FlowerSpawnLogic));
            flowerSpawns[c] = f.GetComponent<FlowerSpawnLogic>();
            // The spawn logic's positions are Done then Open, and its _collider is the statue's
            // transform.
            flowerSpawns[c].Set("flowerPositions", new[] { Make("Done", f.transform).transform, Make("Open", f.transform).transform })
                .Set("_GCounter", counters[c]).Set("_collider", s.transform);
            // The counter links back to its spawn logic, closing the pair.
            counters[c].Set("_FlowerSpawnL", flowerSpawns[c]);
        }
        // Goal's counters follow Colours, so _Goals[c] is statue c.
        goal._Goals = counters;
        goal.Set("rm", rm);

        // Score with its pool of pop effects (a prefab it copies).
        GameObject scoreObj = Make("Score", root, typeof(Score));
        Score score = scoreObj.GetComponent<Score>();
        // The prefab sits under the inactive Prefabs root, so Score's copies, not the prefab
        // itself, are what appear.
        GameObject pop = Prefab("Pop", typeof(ParticleSystem), typeof(ParticleScript));
        pop.GetComponent<ParticleScript>().Ps = pop.GetComponent<ParticleSystem>();
        score.particlesPop = pop;
        // Seed sprites follow Colours, e.g. "RedSeed" at index 0.
        score.colorSprites = Array.ConvertAll(Colours, c => new Sprite(c + "Seed"));
        score.ScoreHolders = scoreObj.transform;
        score.particleParent = Make("Pops", scoreObj.transform).transform;
        score._TortevoPoints = Points(scoreObj.transform, tortevo);
        score._Goal = goal;
        score._Sound = sfx;
        // _GoalFlowerSpawn receives all four spawn logics in colour order.
        score.Set("_Game", game).Set("_RMC", rmc).Set("_sound", sounds).Set("_GoalFlowerSpawn", flowerSpawns);

        FlowerStarManager stars = StarFlowers(root, hand, tortevo, ruya, xman);
        // Goal gets the star manager here because the stars are made after the statues.
        goal.Set("fsm", stars);

        // The cannon: Ruya throws with kinematic launchers that CannonFire pushes and steers.
        GameObject cannonObj = Make("Cannon", root, typeof(SeedThrowManager), typeof(CannonFire));
        // Hand sits at local zero under Ruya at (0.35, 1.2, 0), so the cannon starts at (0.35,
        // 1.2, 0).
        cannonObj.transform.position = hand.position;
        CannonFire cannon = cannonObj.GetComponent<CannonFire>();
        SeedThrowManager throwManager = cannonObj.GetComponent<SeedThrowManager>();
        throwManager.launcherParent = Make("Launchers", cannonObj.transform).transform;
        // The four launchers are reached only through launcherParent; no field names them.
        for (int i = 0; i < 4; i++)
        {
            GameObject l = Make("Launcher" + i, throwManager.launcherParent, typeof(Rigidbody), typeof(Launcher));
            l.tag = "SeedThrow";
            l.GetComponent<Rigidbody>().isKinematic = true;
            Launcher launcher = l.GetComponent<Launcher>();
            launcher.lerpToSpeed = 10f;
            launcher.lerpToLerp = 0.5f;
            launcher.otherSpeed = 0.5f;
        }
        // The cannon drives Ruya's Animator, the same one TortevoInGame uses.
        cannon._TortevoAnim = ruya._Anim;
        cannon.strengthOfThrow = 240f;
        cannon.strengthToApply = 0.004f;
        cannon.Set("_SeedThrowManager", throwManager).Set("_Sounds", sounds).Set("XMScript", xman).Set("_GridRestructure", restructure);

        // The cursor is built before the final wiring, which hands it the round's managers.
        CursorCellControl cursor = CursorObjects(root);

        // cellPrefab and xPrefab are prefab components that XManager copies; seeds are parented
        // under Seeds on the board.
        xman.Set("gridParent", grid).Set("cellPrefab", CellPrefab()).Set("xPrefab", SeedPrefab())
            .Set("xParent", Make("Seeds", board.transform).transform).Set("seedHand", hand)
            .Set("_Game_", game).Set("_ShapeManager_", shapeManager).Set("_GridRestructure", restructure).Set("_RM", rm)
            .Set("_RMC", rmc).Set("_FlowerStarManager", stars);
        xman.numberOfRows = Rows;
        xman.numberOfColums = Columns;
        restructure._Sound = sfx;
        restructure.xDropTweenType = LeanTweenType.easeOutQuad;
        restructure.xSlideTweenType = LeanTweenType.easeInOutSine;
        // The chained assignment gives the drop tween and the slide tween the same 0.3.
        restructure.tweenDuration = restructure.slideTweenDuration = 0.3f;
        restructure.spiritSeedMat = Array.ConvertAll(Colours, c => new Material(c + "Spirit"));
        // Spirit tints follow Colours: red, blue, purple, green.
        restructure.spiritSeedCol = new[] { new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.4f, 1), new Color(0.6f, 0.2f, 0.8f), new Color(0.2f, 0.8f, 0.4f) };
        // Statue colliders by colour let a popped seed's spirit find the statue of its colour.
        restructure.seedStatueColliders = spirits;
        restructure.bubbleTempParent = Make("Bubbles", board.transform).transform;
        restructure.Set("_RMC", rmc).Set("_TortevoInGame", ruya).Set("_Score", score);
        shuffle.Set("_XManager", xman).Set("_RM", rm).Set("_TortevoInGame", ruya);
        shapeManager.Set("XManagerScript", xman).Set("_ShapeSwipe", swipe).Set("_TargetShapes", target).Set("_Game", game).Set("_RMC", rmc);
        swipe.Set("ShapeManagerS", shapeManager).Set("_Game", game).Set("_Sounds", sounds).Set("XManagerScript", xman).Set("_TargetShapes", target);

        game.Set("_XManScript_", xman).Set("_XLine", line).Set("_RM_", rm).Set("_Sound_", sounds).Set("mainCam", cam)
            .Set("playMusicChild", music).Set("_Cannon", cannon).Set("_CursorControl", cursor).Set("_GridRestructure", restructure);
        manager._Sound = sounds;
        // Tortevo comes first, then Ruya; both are usable as TORTEVO, or this array would not
        // compile.
        rm._Tortevo = new TORTEVO[] { tortevo, ruya };
        rm._Goal = goal;
        rm._SM = sounds;
        rm.playSoundChildSFX = sfx;
        rm.Set("_RMC", rmc).Set("_Game", game).Set("_Score", score).Set("_XManScript", xman).Set("_FlowerStarManager", stars)
            .Set("worldManager", Find<WorldManager>());
        rmc.Set("_RM", rm).Set("_SwipeCounter", counter);
        cursor.Set("RoundManager", rm).Set("ShapeSwipe", swipe).Set("XManager", xman).Set("GameManager", manager).Set("Game", game);
        // GameMode gets nearly every manager so it can set rounds going.
        mode.Set("_Game", game).Set("_GameManager", manager).Set("_RM", rm).Set("_RMC", rmc).Set("_XManager", xman)
            .Set("_ShapeManager", shapeManager).Set("_GridRestructure", restructure).Set("_ShuffleManager", shuffle).Set("_Score", score)
            .Set("_FlowerStarManager", stars).Set("_CursorControl", cursor).Set("_Cannon", cannon);
    }

    /// <summary>
    /// Returns n clips named name0 to name(n - 1); n = 0 gives an empty array.
    /// </summary>
    static AudioClip[] Clips(string name, int n)
    {
        var clips = new AudioClip[n];
        for (int i = 0; i < n; i++) clips[i] = new AudioClip(name + i, 0.5f);
        return clips;
    }

    /// <summary>A board cell: its background (tag "XB", the collider a press hits), one child per grid
    /// state that SetGridState shows (0 normal, 1 bubble, 2 out of play, 4-6 ice), and its outline.</summary>
    static XBackground CellPrefab()
    {
        // A prefab: XManager copies it once per cell.
        GameObject cell = Prefab("Cell", typeof(Animator), typeof(BoxCollider2D), typeof(PlaySoundChild), typeof(CellRotationLogic), typeof(XBackground));
        cell.tag = "XB";
        cell.GetComponent<BoxCollider2D>().size = new Vector2(CellSize, CellSize);
        cell.GetComponent<PlaySoundChild>().SingleUse = false;
        // "Unused" fills index 3 so the three ice states land at 4 to 6.
        string[] states = { "Normal", "Bubble", "OutOfPlay", "Unused", "Ice", "Ice2", "Ice3" };
        var gridStates = new GridState[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            // Hidden keeps every state inactive when Finish runs, so a cell shows no state until
            // one is chosen.
            gridStates[i] = Hidden(UI(states[i], cell.transform, typeof(Image), typeof(GridState))).GetComponent<GridState>();
            gridStates[i]._sprite = gridStates[i].GetComponent<Image>();
        }
        GameObject outline = UI("Outline", cell.transform, typeof(Image));
        CellRotationLogic rotation = cell.GetComponent<CellRotationLogic>();
        rotation._Anim = cell.GetComponent<Animator>();
        XBackground bg = cell.GetComponent<XBackground>();
        bg._ObjectSounds = cell.GetComponent<PlaySoundChild>();
        bg.gridStates = gridStates;
        bg._RotateLogic = rotation;
        bg.cellOutline = outline;
        // The cast relies on UI having given the outline a RectTransform; an object from Make
        // would throw InvalidCastException here.
        bg.cellWhiteOutline = (RectTransform)outline.transform;
        return bg;
    }

    /// <summary>A seed: its body shows one critter per colour; it carries a bubble, and the spirit and ice
    /// effects it sends off when it pops.</summary>
    static X SeedPrefab()
    {
        GameObject seed = Prefab("Seed", typeof(Animator), typeof(CanvasGroup), typeof(X), typeof(XParticles));
        X x = seed.GetComponent<X>();
        GameObject body = UI("Body", seed.transform, typeof(CanvasGroup));
        var critters = new GameObject[Colours.Length];
        // Critter c shows colour c, so a seed's colour index picks its critter.
        for (int c = 0; c < critters.Length; c++) critters[c] = UI(Colours[c], body.transform, typeof(Image));
        GameObject bubble = Make("Bubble", seed.transform, typeof(Animator), typeof(ParticleSystem), typeof(BubbleLogic));
        BubbleLogic bubbleLogic = bubble.GetComponent<BubbleLogic>();
        bubbleLogic._Anim = bubble.GetComponent<Animator>();
        bubbleLogic._bubblePS = bubble.GetComponent<ParticleSystem>();
        XParticles particles = seed.GetComponent<XParticles>();
        particles.system = Make("Spirit", seed.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        particles.IceParticles = Make("Ice", seed.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        particles.speed = 8f;
        x.Set("_animator", seed.GetComponent<Animator>()).Set("critters", critters).Set("SnapScript", seed.GetComponent<XSnapPosition>())
            .Set("seedCanvas", body.GetComponent<CanvasGroup>());
        x._bubbleLogic = bubbleLogic;
        x.cg = seed.GetComponent<CanvasGroup>();
        // One body transform fills all three of these fields.
        x.seedParentTransform = x.seedTransform = x.flowerPlacement = body.transform;
        x._xParticles = particles;
        XSnapPosition snap = seed.GetComponent<XSnapPosition>();
        snap._TweenType = LeanTweenType.easeOutCirc;
        snap._Time = 0.15f;
        return x;
    }

    /// <summary>Tortevo, who carries the collected flowers on his horn, each with its partner on the horn
    /// of the round's flower points (one for each seed a round's last pops can send at once).</summary>
    static TortevoInWorld MakeTortevo(Transform root)
    {
        GameObject t = Make("Tortevo", root, typeof(Animator), typeof(PerlinShake), typeof(TortevoInWorld));
        t.transform.position = new Vector3(-1.8f, 1.4f, 0);
        TortevoInWorld tortevo = t.GetComponent<TortevoInWorld>();
        tortevo._Anim = t.GetComponent<Animator>();
        tortevo.Set("_SnowAnim", Make("Snow", t.transform, typeof(Animator)).GetComponent<Animator>());
        tortevo.flowerParent = UI("Horn", t.transform).transform;
        tortevo.flowerNewParent = UI("FlownFlowers", t.transform).transform;
        // Thirty flowers, matching the thirty horn flowers that Points makes.
        for (int i = 0; i < HornFlowers; i++)
        {
            GameObject f = UI("Flower" + i, tortevo.flowerParent, typeof(Animator), typeof(Rigidbody), typeof(TortevoFlowerInMenu));
            TortevoFlowerInMenu flower = f.GetComponent<TortevoFlowerInMenu>();
            flower.rb = f.GetComponent<Rigidbody>();
            MakeFlower(flower, f);
        }
        return tortevo;
    }

    /// <summary>
    /// Shared by the menu flowers and the horn flowers, which both pass as Flower. The object must
    /// already carry an Animator.
    /// </summary>
    static void MakeFlower(Flower flower, GameObject g)
    {
        flower._Anim = g.GetComponent<Animator>();
        flower.FlowerTypeSpriteImage = UI("Sprite", g.transform, typeof(Image)).GetComponent<Image>();
        flower.Set("flowerTransform", g.transform);
    }

    /// <summary>The flowers the round's pops grow on the horn (tag "HornFlower") and the bodies they fall
    /// with when a level is lost (tag "FlowerFall").</summary>
    static Tortevo_Points Points(Transform parent, TortevoInWorld tortevo)
    {
        Tortevo_Points points = Make("FlowerPoints", parent, typeof(Tortevo_Points)).GetComponent<Tortevo_Points>();
        points._FlowerHolder = UI("HornFlowers", points.transform).transform;
        points._FlowerFallHolder = UI("Falls", points.transform).transform;
        for (int i = 0; i < HornFlowers; i++)
        {
            GameObject f = UI("Flower" + i, points._FlowerHolder, typeof(Animator), typeof(TortevoFlower));
            // Tagged so they can be found by tag, as the summary above describes.
            f.tag = "HornFlower";
            MakeFlower(f.GetComponent<TortevoFlower>(), f);
        }
        // Three bodies for the falling flowers of a lost level.
        for (int i = 0; i < 3; i++)
        {
            GameObject f = UI("Fall" + i, points._FlowerFallHolder, typeof(Rigidbody2D), typeof(FlowerRigidBody));
            f.tag = "FlowerFall";
            f.GetComponent<FlowerRigidBody>().Set("_rigidBody", f.GetComponent<Rigidbody2D>()).Set("flowerRigidBodyTransform", f.transform);
        }
        points.Set("_TortevoMenu", tortevo);
        return points;
    }

    /// <summary>The three star flowers that ride on thrown seeds, with their petal sprites per colour.</summary>
    static FlowerStarManager StarFlowers(Transform root, Transform hand, TortevoInWorld tortevo, TortevoInGame ruya, XManager xman)
    {
        GameObject g = Make("StarFlowers", root, typeof(FlowerStarManager));
        FlowerStarManager stars = g.GetComponent<FlowerStarManager>();
        // Star i pairs with horn slot i under Tortevo.
        var flowers = new FlowerStar[3];
        var horns = new Transform[3];
        for (int i = 0; i < flowers.Length; i++)
        {
            GameObject f = UI("Star" + i, g.transform, typeof(Animator), typeof(PlaySoundChild), typeof(FlowerStar));
            f.GetComponent<PlaySoundChild>().SingleUse = false;
            Image petals = UI("Petals", f.transform, typeof(Image)).GetComponent<Image>();
            // One placeholder image stands for the five petal stages.
            flowers[i] = f.GetComponent<FlowerStar>().Set("_Ps", Make("Particles", f.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>())
                .Set("flowerSprites", new[] { petals, petals, petals, petals, petals });
            horns[i] = Make("HornSlot" + i, tortevo.transform).transform;
        }
        // Where the star flowers fly from to the won level's button.
        g.AddComponent<FlowerPositions>().positions = Array.ConvertAll(flowers, f => f.transform);
        stars.Set("ruyasHand", hand).Set("flowerEndParent", Make("Done", g.transform).transform).Set("_FlowerStars", flowers)
            .Set("hornParents", horns).Set("_TortevoInGame", ruya).Set("_xman", xman)
            .Set("flowers", PetalSprites("flower")).Set("flowerSpritesCol1", PetalSprites(Colours[0])).Set("flowerSpritesCol2", PetalSprites(Colours[1]))
            .Set("flowerSpritesCol3", PetalSprites(Colours[2])).Set("flowerSpritesCol4", PetalSprites(Colours[3]));
        return stars;
    }

    static Sprite[] PetalSprites(string name)
    {
        // Always five names, e.g. PetalSprites("Red") gives RedPetals0 to RedPetals4.
        var sprites = new Sprite[5];
        for (int i = 0; i < sprites.Length; i++) sprites[i] = new Sprite(name + "Petals" + i);
        return sprites;
    }

    /// <summary>The gamepad cursor over the grid, its tutorial prompts (gamepad and keyboard versions), and
    /// the ControllerIcons that say which controller is in use.</summary>
    static CursorCellControl CursorObjects(Transform root)
    {
        GameObject icons = Make("ControllerIcons", root, typeof(ControllerIcons));
        var configs = new ControllerIcons.ControllerConfig[4];
        // One config for each ControllerType value 0 to 3. Its name comes from the enum's
        // ToString, or the number itself if that value is not defined.
        for (int i = 0; i < configs.Length; i++)
        {
            string type = ((ControllerIcons.ControllerType)i).ToString();
            configs[i] = new ControllerIcons.ControllerConfig
            {
                controllerType = (ControllerIcons.ControllerType)i,
                Throw_Select = Control(type, "Select"), Back = Control(type, "Back"), Quickthrow = Control(type, "QuickThrow"), Movement = Control(type, "Move")
            };
        }
        icons.GetComponent<ControllerIcons>().Set("ControllerConfigs", configs);

        GameObject c = Make("Cursor", root, typeof(CursorCellControl));
        GameObject cellObj = Make("Cell", c.transform, typeof(Animator), typeof(CursorCell));
        CursorCell cell = cellObj.GetComponent<CursorCell>();
        cell.Animator = cellObj.GetComponent<Animator>();
        GameObject prompts = Make("Prompts", c.transform, typeof(TutorialInteraction));
        TutorialInteraction interaction = prompts.GetComponent<TutorialInteraction>();
        // Each name is also the TutorialInteraction field it fills through Set. A name with no
        // such field throws MissingMemberException during the build.
        foreach (string name in new[] { "selectBtn", "moveBtn", "qThrowBtn", "keyboardSelectBtn", "keyboardMoveBtn", "keyboardQThrowBtn" })
        {
            GameObject b = Make(name, prompts.transform, typeof(Animator), typeof(SpriteRenderer), typeof(TutControllerBtn));
            // Set returns the TutControllerBtn itself, so the chained call still yields the
            // component.
            TutControllerBtn btn = b.GetComponent<TutControllerBtn>().Set("Animator", b.GetComponent<Animator>());
            btn.icon = b.GetComponent<SpriteRenderer>();
            interaction.Set(name, btn);
        }
        interaction.Set("CursorCell", cell);
        // The cursor control and the tutorial prompts share the one CursorCell.
        return c.GetComponent<CursorCellControl>().Set("CursorCell", cell).Set("TutorialInteraction", interaction);
    }

    static ControllerIcons.ControlInput Control(string controller, string action)
    {
        // For example, controller "X" and action "Select" give the name "X Select" and the sprite
        // "XSelect".
        return new ControllerIcons.ControlInput { name = controller + " " + action, icon = new Sprite(controller + action) };
    }
}
