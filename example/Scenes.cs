// The start's scenes: what Unity's player loads for each scene, built from the game's own classes with blank art
// (renderers, materials, particle systems; no meshes, textures or sounds), and the prefabs the game loads by path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Es.InkPainter;

/// <summary>
/// Builds every scene and every prefab the game asks for by path from game components and simple
/// colliders, and registers them with Host before a scene loads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Shared by the player, the bonus fruit and the fence height, so the fence bar lines up with a
    /// rolling ball.
    /// </summary>
    public const float BallRadius = 0.3f;

    public static void Register()
    {
        Physics.gravity = new Vector3(0f, -20f, 0f);
        // A path such as "Game/Level/Level_03" builds Level("Level_03").
        Host.RegisterPrefab("Game/Level/", path => Level(Last(path)));
        // The Stage_ and Fruit paths also begin with "Game/Demo/"; they are registered before that
        // general prefix.
        Host.RegisterPrefab("Game/Demo/Stage_", path => BonusStage(Last(path)));
        Host.RegisterPrefab("Game/Demo/Fruit", path => DemoFruit());
        Host.RegisterPrefab("Game/Demo/", path => Model(Last(path)));
        Host.RegisterPrefab("Game/Character/", path => Model(Last(path)));
        Host.RegisterPrefab("Game/Effect/", path => Effect(Last(path)));
        // The juice screen is built active and without a parent, unlike the screens under the UI
        // root.
        Host.RegisterPrefab("UI/Juice", path => MakeScreen(typeof(UIJuice), "Juice", null, true).gameObject);
        Host.RegisterScene(0, () => Game(0));
        Host.RegisterScene(1, () => Game(1));
        Host.RegisterScene(2, () => Game(2));
        // Scenes 0 to 2 are the game in its three modes, and scene 3 is the bonus round alone.
        Host.RegisterScene(3, BonusDemo);
    }

    public static void Boot(int scene)
    {
        // Registration runs first so the scene and prefab builders exist when the scene loads.
        Register();
        Host.LoadScene(scene);
    }

    /// <summary>
    /// "Game/Character/Ball" gives "Ball"; a path with no slash is returned whole.
    /// </summary>
    static string Last(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

    // ---- scenes -------------------------------------------------------------------------------------------

    /// <summary>0 = the game, 1 = special level list, 2 = level walk-through.</summary>
    static void Game(int mode)
    {
        new GameObject("Platform").AddComponent<Platform>();

        // The player first: PlayerCtrl.Start must run before GameManager.Start.
        var player = new GameObject("Player");
        // The Player tag is set on the ball and also on the bonus fruit in DemoFruit.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>().radius = BallRadius;
        player.AddComponent<CharacterShadowTest_ObviRia>();
        var ctrl = player.AddComponent<PlayerCtrl>();
        // The ball paints with a brush of scale 0.05, the same as the bonus fruit.
        ctrl.brush = NewBrush();

        var trailGo = new GameObject("Trail");
        trailGo.AddComponent<TrailRenderer>().material = Mat("Trail");
        var trail = trailGo.AddComponent<PlayerTrail>();

        // The three managers are created here, after the player and before the stage and camera.
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("PrefsManager").AddComponent<PrefsManager>();
        new GameObject("AudioManager").AddComponent<AudioManager>();

        var stageGo = new GameObject("Stage");
        var stage = stageGo.AddComponent<Stage>();
        // Mode 1 marks the stage special and mode 2 marks it a demo; mode 0 leaves both false.
        stage.isSpecial = mode == 1;
        stage.isDemo = mode == 2;
        // An empty Ball object sits 20 above the stage's origin.
        Obj("Ball", stageGo.transform, new Vector3(0f, 20f, 0f));
        // For modes 1 and 2 the stage gets three inactive levels built up front; mode 0 leaves the
        // level list unset.
        if (mode != 0)
        {
            stage.levels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // D2 pads the number: Level_01, Level_02, Level_03.
                stage.levels[i] = Level("Level_" + (i + 1).ToString("D2"));
                stage.levels[i].SetActive(false);
            }
        }

        var camGo = new GameObject("Camera");
        camGo.AddComponent<Camera>();
        var cam = camGo.AddComponent<CameraFollow>();
        camGo.AddComponent<FlipCamera>();
        camGo.AddComponent<FOVAdjustor>();

        // Hands GameManager the player, trail, camera and stage transform built above.
        game.player = ctrl;
        game.trail = trail;
        game.cam = cam;
        game.stage = stageGo.transform;

        // The UI root: every screen UIManager names, inactive (GameManager shows UIMain), and the touch surface.
        var root = new GameObject("UI Root");
        var ui = root.AddComponent<UIManager>();
        // GameObject fields get a UILose screen when the field is named lose and a UIWin screen
        // otherwise; component fields get a screen of the field's own type. All of them start
        // inactive.
        foreach (var f in ui.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(ui, MakeScreen(f.Name == "lose" ? typeof(UILose) : typeof(UIWin), null, root.transform, false).gameObject);
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(ui, MakeScreen(f.FieldType, null, root.transform, false));
        }
        // Commands' drag falls back to this object, found by the name Touch.
        var touch = Obj("Touch", root.transform, Vector3.zero);
        touch.AddComponent<UISinglePress>();
        touch.AddComponent<UITouch>();
    }

    /// <summary>3 = the standalone bonus round: no GameManager, the stage starts its own round.</summary>
    static void BonusDemo()
    {
        // Here the drag target named Touch carries DemoCtrl instead of the UI touch components.
        var touch = new GameObject("Touch");
        touch.AddComponent<DemoCtrl>();
        new GameObject("AudioManager").AddComponent<AudioManager>();
        var count = new GameObject("Count");
        // A label for DemoCount to write the count into.
        count.AddComponent<UILabel>();
        count.AddComponent<DemoCount>();
        var cam = new GameObject("Camera");
        cam.AddComponent<Camera>();
        // The camera sits 20 up and 17 back from the stage's origin.
        cam.transform.position = new Vector3(0f, 20f, -17f);
        // Built by calling BonusStage directly rather than through the prefab path.
        BonusStage("Stage_01");
    }

    // ---- the placeholder level ----------------------------------------------------------------------------

    /// <summary>Start height above the floor: the drop from it plus GameManager's 13 (16 for Level_08, 9 for
    /// Level_146), and from it alone on later steps, is within PlayerCtrl's 0.4 ray of the floor, faster than 8, in
    /// the fixed step before the impact. Level_08 starts low: GameManager's floor ray reaches only 17 down, so
    /// there the later-step drop is too slow to splash.</summary>
    public static float StartHeight(string name)
    {
        // Uses StartsWith, so any name beginning "Level_08" gets 0.48, one beginning "Level_146"
        // gets 2.37, and all others 2.96, as Level_03 does.
        return name.StartsWith("Level_08") ? 0.48f : name.StartsWith("Level_146") ? 2.37f : 2.96f;
    }

    /// <summary>Cannon (and juicer) position in the level's layout frame; the start is at its origin.</summary>
    public static readonly Vector3 Goal = new Vector3(8f, 0f, 0f);

    /// <summary>One step: a floor (p along world +x, q along world +z while the level sits at Stage's default
    /// -45 degree yaw), the start, a cannon and a juicer at the same spot 8 ahead, and each level part off that line.</summary>
    public static GameObject Level(string name)
    {
        var root = new GameObject(name);
        var lc = root.AddComponent<LevelCtrl>();
        // Every level part hangs off this Layout child, yawed +45 degrees, so positions below are
        // in the layout's p (x) and q (z).
        var L = Obj("Layout", root.transform, Vector3.zero).transform;
        L.localRotation = Quaternion.Euler(0f, 45f, 0f);

        // The 19.5 by 2 by 13 box centered at p 2.75, y -1 puts the floor's top at y 0 and spans p
        // from -7 to 12.5 and q from -6.5 to 6.5, covering the start and the goal.
        var floor = Obj("Floor", L, new Vector3(2.75f, -1f, 0f));
        floor.layer = 9;
        // Commands.GameLines takes the paint canvas tagged Stage as the floor.
        floor.tag = "Stage";
        Box(floor, Vector3.zero, new Vector3(19.5f, 2f, 13f), false);
        Art(floor, "Floor_A");
        floor.AddComponent<InkCanvas>();
        // The floor takes paint and gets two materials, named Floor_A and Floor_B, for ChangeMat2.
        var skin = floor.AddComponent<ChangeMat2>();
        skin.mat1 = Mat("Floor_A");
        skin.mat2 = Mat("Floor_B");

        // The start is the layout origin, raised by the level's start height.
        lc.start = Obj("Start", L, new Vector3(0f, StartHeight(name), 0f)).transform;

        var cannon = Obj("Cannon", L, Goal);
        cannon.AddComponent<Animator>();
        Art(cannon, "Cannon");
        var iv = Obj("Interval", cannon.transform, Vector3.zero);
        iv.tag = "Interval";
        // A 1.4-wide trigger from the floor up to height 1 around the cannon.
        Box(iv, new Vector3(0f, 0.5f, 0f), new Vector3(1.4f, 1f, 1.4f), true);
        var interver = iv.AddComponent<Interver>();
        var particle = Obj("Particle", cannon.transform, new Vector3(0f, 1f, 0f));
        particle.AddComponent<ParticleSystem>();
        // The cannon's particle effect starts switched off.
        particle.SetActive(false);
        interver.particle = particle;
        interver.animObj = cannon.transform;
        // The level's only interval is this cannon.
        lc.intervals = new[] { interver };

        // The juicer stands at the same spot as the cannon.
        var juicer = Obj("Juicer", L, Goal);
        juicer.AddComponent<Animator>();
        Art(juicer, "Juicer");
        var jt = Obj("Trigger", juicer.transform, Vector3.zero);
        // The juicer's trigger is tagged End and becomes the level's end object.
        jt.tag = "End";
        Box(jt, new Vector3(0f, 0.5f, 0f), new Vector3(1.4f, 1f, 1.4f), true);
        jt.AddComponent<Juicer>().effectA = Obj("EffectA", jt.transform, Vector3.zero);
        lc.end = juicer;

        // The award bottle sits off the straight line from start to goal, at p 4, q 2.5.
        var award = Obj("Award", L, new Vector3(4f, 0f, 2.5f));
        var bottle = Obj("Bottle", award.transform, Vector3.zero);
        Box(bottle, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
        var juice = Obj("Juice", bottle.transform, new Vector3(0f, 0.5f, 0f));
        Art(juice, "BottleJuice");
        // The bottle's juice renderer is the child Juice object, placed 0.5 up inside it.
        bottle.AddComponent<Bottle>().juice = juice.GetComponent<Renderer>();
        lc.award = award;

        // Hazards.
        Art(Obj("Flamethrower", L, new Vector3(-5f, 0f, 4f)), "Flamethrower").AddComponent<Flamethrower>();
        // Only the root is yawed; the fence below it is built unrotated.
        var fenceRoot = Obj("FenceRoot", L, new Vector3(4f, 0f, -4f));
        fenceRoot.transform.localRotation = Quaternion.Euler(0f, 45f, 0f); // faces the start: a straight roll hits it square
        fenceRoot.AddComponent<Animator>();
        // The fence sits at 1.05 with a 0.6-high box centered 0.6 below it, so the bar spans 0.15
        // to 0.75, across a ball of radius 0.3 resting on the floor, whose span is 0 to 0.6.
        var fence = Obj("Fence", fenceRoot.transform, new Vector3(0f, BallRadius + 0.75f, 0f));
        Box(fence, new Vector3(0f, -0.6f, 0f), new Vector3(0.3f, 0.6f, 0.4f), false);
        Art(fence, "Fence").AddComponent<Fence>();
        var sushi = Obj("Sushi", L, new Vector3(-5f, 0f, -4f));
        Box(sushi, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        Art(sushi, "Sushi").AddComponent<SushiTrigger>();
        var trap = Obj("Trap", L, new Vector3(1f, 0f, 4f));
        Box(trap, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        trap.AddComponent<TrapTrigger>();
        // A second trap trigger 1.5 further along q, marked as the end rather than the start.
        var trapEnd = Obj("TrapEnd", L, new Vector3(1f, 0f, 5.5f));
        Box(trapEnd, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1f), true);
        trapEnd.AddComponent<TrapTrigger>().isStart = false;

        // Movers.
        var bumper = Obj("Bumper", L, new Vector3(7f, 0f, 4f));
        Box(bumper, new Vector3(0f, 0.5f, 0f), Vector3.one, false);
        Art(Obj("Spring", bumper.transform, Vector3.zero), "Bumper");
        bumper.AddComponent<Bumper>().force = 8f;
        // The fan and conveyor are triggers with forces 30 and 20; the bumper above is solid.
        var fan = Obj("Fan", L, new Vector3(10f, 0f, -4f));
        Box(fan, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 2f), true);
        Art(fan, "Fan").AddComponent<Fan>().force = 30f;
        var conveyor = Obj("Conveyor", L, new Vector3(-2f, 0f, -4f));
        Box(conveyor, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 2f), true);
        Art(conveyor, "Conveyor").AddComponent<Conveyor>().force = 20f;

        // A thin solid cart, kinematic and without gravity, at p -4.
        var cartGo = Obj("Cart", L, new Vector3(-4f, 0f, 0f));
        Box(cartGo, new Vector3(0f, -0.1f, 0f), new Vector3(1.5f, 0.2f, 1.5f), false);
        var cartBody = cartGo.AddComponent<Rigidbody>();
        cartBody.isKinematic = true;
        cartBody.useGravity = false;
        Art(cartGo, "canChe");
        var block = Obj("Block", L, new Vector3(-6f, 0f, 0f));
        var cart = cartGo.AddComponent<Cart>();
        // The cart drives the Block's animator.
        cart.blockAnim = block.AddComponent<Animator>();
        cart.wheel = Obj("Wheel", cartGo.transform, new Vector3(0f, -0.1f, 0f)).transform;
        cart.isX = true;
        // The range -5.5 to -2.5 brackets the cart's starting p of -4.
        cart.useRange = true;
        cart.min = -5.5f;
        cart.max = -2.5f;
        var cartTrigger = Obj("CartTrigger", cartGo.transform, Vector3.zero);
        Box(cartTrigger, new Vector3(0f, 0.5f, 0f), new Vector3(1.2f, 0.8f, 1.2f), true);
        cartTrigger.AddComponent<CartTrigger>();

        // The bread sits just under the floor's top and rises when the maker plays Up.
        var maker = Obj("BreadMaker", L, new Vector3(1f, 0f, -4f));
        maker.AddComponent<Animator>();
        maker.AddComponent<BreadMaker>();
        var bread = Obj("Bread", maker.transform, Vector3.zero);
        // The bread's one-unit box centered 0.55 down spans -1.05 to -0.05, just under the floor
        // top; raised by 0.35 while the maker is in state Up, its top reaches 0.3.
        Box(bread, new Vector3(0f, -0.55f, 0f), Vector3.one, false);
        Art(bread, "Bread").AddComponent<Bread>().force = 8f;
        var pose = maker.AddComponent<AnimPose>();
        pose.target = bread.transform;
        pose.state = "Up";
        pose.offset = new Vector3(0f, 0.35f, 0f);

        var potGo = Obj("Pot", L, new Vector3(7f, 0f, -4f));
        Box(potGo, new Vector3(0f, 0.5f, 0f), new Vector3(1.4f, 1f, 1.4f), true);
        // The pot is a trigger; its lid is a kinematic body without gravity, given to Pot as its
        // target, with a Reference transform at the pot's origin.
        var pot = potGo.AddComponent<Pot>();
        var lid = Obj("Lid", potGo.transform, Vector3.zero);
        Box(lid, new Vector3(0f, -0.1f, 0f), new Vector3(1.2f, 0.2f, 1.2f), false);
        Art(lid, "Pot");
        pot.target = lid.AddComponent<Rigidbody>();
        pot.target.isKinematic = true;
        pot.target.useGravity = false;
        pot.reference = Obj("Reference", potGo.transform, Vector3.zero).transform;

        // A solid 2.4-long, 0.6-high bar driven by RotateStage.
        var rotator = Obj("Rotator", L, new Vector3(-2f, 0f, 4f));
        Box(rotator, new Vector3(0f, 0.3f, 0f), new Vector3(2.4f, 0.6f, 0.3f), false);
        Art(rotator, "Rotator").AddComponent<RotateStage>();

        var cupboard = Obj("Cupboard", L, new Vector3(10f, 0f, 4f));
        var cupAnim = cupboard.AddComponent<Animator>();
        Art(cupboard, "Cupboard");
        // Up, Down and Shadow are identical 1.5-wide triggers stacked on the cupboard; Up and Down
        // share the cupboard's animator.
        var up = Obj("CupboardUp", cupboard.transform, Vector3.zero);
        Box(up, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        up.AddComponent<CupboardUp>().anim = cupAnim;
        var down = Obj("CupboardDown", cupboard.transform, Vector3.zero);
        Box(down, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        down.AddComponent<CupboardDown>().anim = cupAnim;
        var shadow = Obj("CupboardShadow", cupboard.transform, Vector3.zero);
        Box(shadow, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
        shadow.AddComponent<CupboardShadow>();

        // The barrel is a trigger under an animated root.
        var barrelRoot = Obj("BarrelRoot", L, new Vector3(-2.5f, 0f, 2f));
        barrelRoot.AddComponent<Animator>();
        var barrel = Obj("Barrel", barrelRoot.transform, Vector3.zero);
        Box(barrel, new Vector3(0f, 0.5f, 0f), Vector3.one, true);
        Art(barrel, "Barrel").AddComponent<Barrel>();

        // An enemy ball that takes paint, pushed toward the path by a trigger beside it.
        var enemy = Obj("Enemy", L, new Vector3(5.5f, 0.4f, 1.5f));
        enemy.tag = "Enemy";
        // A radius of 0.4 at height 0.4 rests the enemy on the floor's top.
        enemy.AddComponent<SphereCollider>().radius = 0.4f;
        var enemyBody = enemy.AddComponent<Rigidbody>();
        enemyBody.drag = 4f; // sluggish, so a tilt does not roll it away before the ball reaches it
        Art(enemy, "Enemy");
        // The enemy carries its own paint canvas, so GameLines lists it by name once it holds
        // paint.
        enemy.AddComponent<InkCanvas>();
        enemy.AddComponent<CharacterShadowTest_ObviRia>();
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<EnemyShadowSet>();
        var push = Obj("EnemyPush", L, new Vector3(5.5f, 0f, 2.5f));
        // The push trigger is yawed 180 degrees and sits at q 2.5, one unit past the enemy at q
        // 1.5; its EnemyAddForce is handed the enemy's body.
        push.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        Box(push, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 1f), true);
        push.AddComponent<EnemyAddForce>().enemy = enemyBody;

        // A thin solid track that takes paint and carries SpecialTrack.
        var track = Obj("Track", L, new Vector3(-5.5f, 0f, -1.75f));
        Box(track, new Vector3(0f, -0.1f, 0f), new Vector3(2f, 0.2f, 1f), false);
        Art(track, "guanDao");
        track.AddComponent<InkCanvas>();
        track.AddComponent<SpecialTrack>();

        // Decoration far off the path, with two materials, named Deco_A and Deco_B, for
        // ChangeMat3.
        var deco = Art(Obj("Deco", L, new Vector3(12f, 0f, -6f)), "Deco_A");
        var skin3 = deco.AddComponent<ChangeMat3>();
        skin3.mat1 = Mat("Deco_A");
        skin3.mat2 = Mat("Deco_B");
        return root;
    }

    // ---- the bonus round ----------------------------------------------------------------------------------

    public static GameObject BonusStage(string name)
    {
        // DemoManager sits on the stage root; Commands.Show reads its juice and play state from
        // DemoManager.Instance.
        var root = new GameObject(name);
        root.AddComponent<DemoManager>();
        root.AddComponent<DemoStage>();
        var floor = Obj("Floor", root.transform, new Vector3(0f, -0.5f, 0f));
        floor.layer = 9;
        floor.tag = "Stage";
        // A 7 by 1 by 7 floor with its top at y 0, tagged Stage on layer 9 like the level floor.
        Box(floor, Vector3.zero, new Vector3(7f, 1f, 7f), false);
        Art(floor, "BonusFloor");
        floor.AddComponent<InkCanvas>();
        // The four juicers stand 3 out along +x, -x, +z and -z.
        var spots = new[] { new Vector3(3f, 0f, 0f), new Vector3(-3f, 0f, 0f), new Vector3(0f, 0f, 3f), new Vector3(0f, 0f, -3f) };
        for (int i = 0; i < spots.Length; i++)
        {
            var juicer = Obj("Juicer_" + (i + 1), root.transform, spots[i]);
            juicer.AddComponent<Animator>();
            var trigger = Obj("Trigger", juicer.transform, Vector3.zero);
            Box(trigger, new Vector3(0f, 0.5f, 0f), new Vector3(1.2f, 1f, 1.2f), true);
            trigger.AddComponent<DemoJuicer>();
            // Each juicer gets three TK_ markers, TK_1 to TK_3.
            for (int k = 1; k <= 3; k++)
                Art(Obj("TK_" + k, juicer.transform, Vector3.zero), "TK");
        }
        var bumper = Obj("Bumper", root.transform, new Vector3(1.8f, 0f, 1.8f));
        Box(bumper, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), false);
        Art(Obj("Spring", bumper.transform, Vector3.zero), "Bumper");
        // A smaller bumper than the level's, pushing with force 6.
        bumper.AddComponent<DemoBumper>().force = 6f;
        var rotater = Obj("Rotater", root.transform, new Vector3(-1.8f, 0f, -1.8f));
        Box(rotater, new Vector3(0f, 0.3f, 0f), new Vector3(1.2f, 0.6f, 0.2f), false);
        // The rotater is kinematic and without gravity.
        var body = rotater.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        Art(rotater, "Rotater").AddComponent<DemoRotater>();
        return root;
    }

    static GameObject DemoFruit()
    {
        // Built like the game's ball: tagged Player, radius BallRadius and a brush of scale 0.05,
        // but driven by DemoPlayer.
        var go = new GameObject("Fruit");
        go.tag = "Player";
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().radius = BallRadius;
        go.AddComponent<DemoPlayer>().brush = NewBrush();
        return go;
    }

    static GameObject Model(string name)
    {
        var go = new GameObject(name);
        Art(go, name);
        // The renderer's material gets _Index set to 0.
        go.GetComponent<Renderer>().material.SetFloat("_Index", 0f);
        return go;
    }

    static GameObject Effect(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<ParticleSystem>();
        // Only effect_penFire gets a collider; every other effect is a bare particle system.
        if (name == "effect_penFire")
        {
            // The flame's kill zone rides on the flame effect (FlameTrigger looks for the Flamethrower above it).
            Box(go, Vector3.zero, new Vector3(1.4f, 1.2f, 1.4f), true);
            go.AddComponent<FlameTrigger>();
        }
        return go;
    }

    // ---- UI screens: each field of a screen gets its own child carrying the field's component ---------------

    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        { { "UIMain.btns", 4 }, { "UISkin.fruits", 15 }, { "UILevel.steps", 4 } };
    /// <summary>
    /// Components added on top of a field's own component on the same object, such as a TweenColor
    /// beside UIMain.hint.
    /// </summary>
    static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        { "UIMain.hint", new[] { typeof(TweenColor) } }, { "UIMain.guide", new[] { typeof(UIGuide) } },
        { "UIContinue.count", new[] { typeof(TweenAlpha) } }, { "UIContinue.noThanks", new[] { typeof(UILabel) } },
        { "UIWin.level", new[] { typeof(TweenAlpha) } }, { "UISettings.credits", new[] { typeof(UICredits) } },
    };
    // Fields that live inside another field's object (a popup's contents under the popup).
    static readonly Dictionary<string, string> Inside = new Dictionary<string, string>
    {
        { "UIMain.confirmPanel", "confirm" }, { "UIWin.unlockPanel", "unlock" }, { "UIWin.unlockFruit", "unlock" },
        { "UIWin.confirmPanel", "confirm" }, { "UIWin.confirmFruit", "confirm" }, { "UIWin.limitFruit", "timeLimit" },
        { "UIWin.limitLabel", "unlock" }, { "UIWin.nextFruit", "next" }, { "UILose.unlockPanel", "unlock" },
        { "UILose.unlockFruit", "unlock" }, { "UILose.unlockFill", "deadUnlock" }, { "UIUnlock.t_icon", "tomorrow" },
        { "UIUnlock.t_ad", "tomorrow" }, { "UIUnlock.t_adNum", "tomorrow" }, { "UIExit.t_label", "tomorrow" },
        { "UIExit.t_icon", "tomorrow" }, { "UIExit.t_ad", "tomorrow" }, { "UISkin.bannerMsg", "banner" },
        { "UISkin.bannerNum", "banner" }, { "UISkin.bannerLock", "banner" }, { "UIFootMark.nextFruit", "next" },
        { "UIContinue.freeCount", "blackPoint" },
    };
    /// <summary>
    /// Objects switched off right after they are built, so they start hidden when their screen is
    /// shown.
    /// </summary>
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "UIMain.btnRevert", "UIMain.hint", "UIMain.guide", "UIMain.confirm", "UIMain.btnSkip", "UIMain.uiBonus",
        "UIWin.unlock", "UIWin.confirm", "UILose.unlock", "UIUnlock.ad", "UIUnlock.t_icon", "UIExit.t_icon",
        "UISettings.credits", "UISkin.banner", "UIFruit.swap",
    };

    /// <summary>
    /// The object is switched off before its components are added, so their Awake waits until the
    /// screen is shown. The name defaults to the type's name.
    /// </summary>
    static Component MakeScreen(Type type, string name, Transform parent, bool active)
    {
        var go = new GameObject(name ?? type.Name);
        if (!active) go.SetActive(false);
        if (parent != null) Place(go.transform, parent, Vector3.zero);
        return Add(go, type, 0);
    }

    /// <summary>
    /// Abstract types become TweenAlpha, Renderer becomes MeshRenderer, and the two particle
    /// effects get a ParticleSystem first. Only the game's own types are filled, and only down to
    /// depth 4.
    /// </summary>
    static Component Add(GameObject go, Type type, int depth)
    {
        if (type.IsAbstract) type = typeof(TweenAlpha);
        if (type == typeof(Renderer)) type = typeof(MeshRenderer);
        if (type == typeof(EffectJuice) || type == typeof(EffectStars)) go.AddComponent<ParticleSystem>();
        var c = go.AddComponent(type);
        // Depth counts nesting: a screen is filled at 1, its fields' objects at 2, and an object
        // added at depth 4 is left unfilled.
        if (type.Assembly == typeof(GameManager).Assembly && depth < 4) Fill(c, depth + 1);
        return c;
    }

    /// <summary>Gives every empty public field of a game screen a child object carrying the field's type.</summary>
    static void Fill(Component c, int depth)
    {
        var type = c.GetType();
        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields declared outside the screen type's own assembly are left alone.
            if (f.DeclaringType.Assembly != type.Assembly) continue;
            string key = f.DeclaringType.Name + "." + f.Name;
            var ft = f.FieldType;
            if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
            {
                int n;
                // Keys missing from Lengths leave n at 0, giving an empty array.
                Lengths.TryGetValue(key, out n);
                var arr = Array.CreateInstance(ft.GetElementType(), n);
                for (int i = 0; i < n; i++)
                {
                    // UISkin.fruits items are named Fruit_1 to Fruit_15; other items are named
                    // after the field, as in btns_1.
                    string name = key == "UISkin.fruits" ? "Fruit_" + (i + 1) : f.Name + "_" + (i + 1);
                    var item = Make(ft.GetElementType(), name, c.transform, depth);
                    arr.SetValue(item, i);
                    // Item i of UILevel.steps gets i+1 Step sprites, so steps_1 has one and
                    // steps_4 has four; the cast takes the element type to be GameObject.
                    if (key == "UILevel.steps")
                        for (int k = 1; k <= i + 1; k++)
                            Obj("Step_" + k, ((GameObject)item).transform, Vector3.zero).AddComponent<UISprite>();
                }
                f.SetValue(c, arr);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && (f.GetValue(c) as UnityEngine.Object) == null)
            {
                UnityEngine.Object v;
                // UIFruit.uiEvent gets a listener on the screen's own object instead of a child.
                if (key == "UIFruit.uiEvent") v = c.gameObject.AddComponent<UIEventListener>();
                else v = Make(ft, f.Name, Parent(c, key), depth);
                f.SetValue(c, v);
                Type[] extra;
                // The object to extend or hide is the component's object, or the GameObject
                // itself.
                var go = v is Component comp ? comp.gameObject : v as GameObject;
                if (Extras.TryGetValue(key, out extra))
                    foreach (var t in extra) Add(go, t, depth);
                if (Hidden.Contains(key)) go.SetActive(false);
            }
        }
    }

    static Transform Parent(Component c, string key)
    {
        string owner;
        // Parent reads the owner field's current value, so that field must already be filled when
        // the listed field is reached.
        if (!Inside.TryGetValue(key, out owner)) return c.transform;
        var v = c.GetType().GetField(owner).GetValue(c);
        return v is GameObject go ? go.transform : ((Component)v).transform;
    }

    static UnityEngine.Object Make(Type type, string name, Transform parent, int depth)
    {
        var go = Obj(name, parent, Vector3.zero);
        // A GameObject field gets the new object, a Transform field its transform, and any other
        // type a component added to it.
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        return Add(go, type, depth);
    }

    // ---- small builders -----------------------------------------------------------------------------------

    static GameObject Obj(string name, Transform parent, Vector3 localPos)
    {
        var go = new GameObject(name);
        Place(go.transform, parent, localPos);
        return go;
    }

    static void Place(Transform t, Transform parent, Vector3 localPos)
    {
        // Local position, rotation and scale are set after parenting, so the result is relative to
        // the parent whatever the parent's pose.
        if (parent != null) t.parent = parent;
        t.localPosition = localPos;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Returns the object so a component can be added in the same expression.
    /// </summary>
    static GameObject Art(GameObject go, string material)
    {
        go.AddComponent<MeshRenderer>().material = Mat(material);
        return go;
    }

    static Material Mat(string name)
    {
        // The material name set here is the one Commands.Skin prints.
        return new Material(Shader.Find("Diffuse")) { name = name };
    }

    static Brush NewBrush()
    {
        var brush = new Brush();
        brush.Scale = 0.05f;
        return brush;
    }
}

/// <summary>Stands in for an animation clip: while the Animator is in `state`, `target` is raised by `offset`.</summary>
public class AnimPose : MonoBehaviour
{
    public Transform target;
    public string state;
    public Vector3 offset;
    Vector3 mBase;
    Animator mAnim;

    void Start()
    {
        mAnim = GetComponent<Animator>();
        // The resting position is taken once at Start, before any offset is applied.
        mBase = target.localPosition;
    }

    void LateUpdate()
    {
        // Sets the position every LateUpdate, so leaving the state returns the target to its
        // resting position.
        target.localPosition = mAnim.GetCurrentAnimatorStateInfo(0).IsName(state) ? mBase + offset : mBase;
    }
}
