/*
 * Assembles the game scene and the level preview scene in code, filling fields through Fields the
 * way a loaded scene would. Build first makes every prefab and asset: items, hit effect,
 * projectile, drop items, the humanoid and its bot tree. It then adds the ground and the scene
 * objects, which can point at those prefabs. Prefabs come from Engine.NewPrefab through Prefab.
 * Scene objects come from Inactive and are switched on only once their fields hold their
 * references. The GameScene fields keep the built pieces for a session to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The scenes and prefabs the engine would load, built the way it loads them: each scene object inactive, its
/// serialized fields filled, then activated. Art is a blank placeholder.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Each of these holds the very prefab component or asset that BuildPrefabs made, the same
    /// instance the spawner pools, presets and inventory refer to.
    /// </summary>
    public Cobj_HumanoidCreature Humanoid;
    public Cobj_Projectile Projectile;
    public Cobj_Item DropItem, SoilPile;
    public TriggerEffect HitEffect;
    public Inv_Gun Gun;
    public Inv_Pickaxe Pickaxe;
    public Inv_Soil Soil;
    public BehaviourTreeSO BotTree;
    public GroundMeshRenderer Ground;
    /// <summary>
    /// GameSession presses Play through Buttons and reads its Menu to report the menu as open or
    /// closed.
    /// </summary>
    public UIButtons Buttons;
    public AudioSource SwitchSound;

    /// <summary>The game scene: GameManager, ObjectSpawner, ground mesh, settings, menu and camera.</summary>
    public static GameScene Build(byte worldSize = 4)
    {
        Engine.Reset();
        GameScene s = new GameScene();
        // Prefabs come before the scene objects because the spawner's pools and preset spawns
        // below refer to them.
        BuildPrefabs(s);
        s.Ground = BuildGround();

        GameObject manager = Inactive("GameManager");
        // DeathKnock is made as a prefab with duration 0.2 and a curve from value 0 at time 0 to
        // value 90 at time 1, then handed to the GameManager.
        DeathKnock knock = Fields.Set(Prefab("DeathKnock").AddComponent<DeathKnock>(), ("duration", 0.2f),
            ("curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 90))));
        // worldSize arrives already typed as a byte because Fields.Set goes through
        // FieldInfo.SetValue, which refuses a value of another type, such as an int for a byte
        // field; the (byte), (short) and (ushort) casts throughout keep that rule.
        Fields.Set(manager.AddComponent<GameManager>(), ("worldSize", worldSize), ("deathKnockPrefab", knock));
        manager.SetActive(true);

        GameObject spawner = Inactive("ObjectSpawner");
        // One pool per spawn type, each holding a single prefab. The fill and random spawns both
        // use the humanoid, and the two presets place soil piles. humanTeamMaterials has two
        // entries, so Cobj_HumanoidCreature.OnSpawn recolours teams 0 and 1 and leaves any higher
        // team id with its prefab material.
        Fields.Set(spawner.AddComponent<ObjectSpawner>(),
            ("pools", new List<ObjectSpawner.ObjectSpawnPool> {
                Pool(ObjectSpawnPoolType.creature, s.Humanoid), Pool(ObjectSpawnPoolType.drop, s.DropItem), Pool(ObjectSpawnPoolType.projectile, s.Projectile) }),
            ("fillSpawns", new List<SpawnObjectFillSo> { Asset<SpawnObjectFillSo>(("clientObjects", Objects(s.Humanoid)), ("chunkSplit", (byte)1)) }),
            ("randomSpawns", new List<SpawnObjectRandomSo> { Asset<SpawnObjectRandomSo>(("clientObjects", Objects(s.Humanoid)), ("oddsPerChunk", 0.2f)) }),
            ("presetSingleSpawns", new List<PresetSpawnLocation> { Preset(s.SoilPile, new RawLocationData(1, 1, 3, 3)) }),
            ("presetGroupSpawns", new List<PresetGroupLocation> { Fields.Set(new PresetGroupLocation(),
                ("groupSpawn", Asset<SpawnGroupSo>(("spawns", new List<PresetSpawnLocation> { Preset(s.SoilPile, new RawLocationData(0, 0, 1, 2)) }))),
                ("location", new LocationData(0, 3, 4, 4))) }),
            ("humanTeamMaterials", new List<Material> { new Material { name = "Team0" }, new Material { name = "Team1" } }));
        spawner.SetActive(true);

        GameObject settings = Inactive("Settings");
        // Settings' Awake copies controlTemplate once per local player and gives copy i joystick i
        // + 1, so one local player means one profile, for joystick 1. Fields.New runs no
        // constructor, so any PlayerControls field not listed here stays at its default.
        Fields.Set(settings.AddComponent<Settings>(), ("localPlayerCount", 1), ("playerArmy", new List<int> { 3 }),
            ("controlTemplate", Fields.New<PlayerControls>(("use", "Fire$"), ("switchArmyManLeft", "SwitchLeft$"), ("switchArmyManRight", "SwitchRight$"),
                ("movementAxisX", "MoveX$"), ("movementAxisY", "MoveY$"), ("aimAxisX", "AimX$"), ("aimAxisY", "AimY$"))));
        settings.SetActive(true);

        GameObject canvas = Inactive("Canvas");
        GameObject menu = new GameObject("Menu");
        menu.transform.parent = canvas.transform;
        // Menu is a child of the canvas, so activating the canvas does not by itself decide what
        // Menu.activeSelf reports.
        Fields.Set(canvas.AddComponent<UIButtons>(), ("menu", menu));
        canvas.SetActive(true);
        s.Buttons = canvas.GetComponent<UIButtons>();

        GameObject camera = Inactive("Cameraman");
        GameObject pivot = new GameObject("Pivot");
        pivot.transform.parent = camera.transform;
        // The AudioSource sits on the pivot child and is both given to Cameraman and kept in
        // SwitchSound; Cameraman.PivotRotation reads the yaw of this same pivot.
        s.SwitchSound = pivot.AddComponent<AudioSource>();
        Fields.Set(camera.AddComponent<Cameraman>(), ("pivot", pivot.transform), ("switchSound", s.SwitchSound));
        camera.SetActive(true);
        return s;
    }

    /// <summary>The level preview scene: the ground mesh and a LevelManager.</summary>
    public static LevelManager BuildPreview()
    {
        Engine.Reset();
        // The preview holds only the ground and a LevelManager whose fields keep their defaults.
        // The renderer is not returned, so PreviewSession reaches it through
        // GroundMeshRenderer.instance.
        BuildGround();
        GameObject level = Inactive("LevelManager");
        LevelManager manager = level.AddComponent<LevelManager>();
        level.SetActive(true);
        return manager;
    }

    private static GroundMeshRenderer BuildGround()
    {
        // Shared by both scenes; the filter and renderer sit on the same GameObject as the
        // GroundMeshRenderer that is given them.
        GameObject ground = Inactive("GroundMesh");
        GroundMeshRenderer renderer = ground.AddComponent<GroundMeshRenderer>();
        Fields.Set(renderer, ("filter", ground.AddComponent<MeshFilter>()), ("rend", ground.AddComponent<MeshRenderer>()),
            ("atlasMaterial", new Material { name = "Atlas" }));
        ground.SetActive(true);
        return renderer;
    }

    private static void BuildPrefabs(GameScene s)
    {
        // The item assets come first because the projectile, the soil pile and the humanoid's
        // inventory refer to them. The Pickaxe sets no maxStack, so it keeps that field's default.
        s.Gun = Asset<Inv_Gun>(("itemName", "Gun"), ("fillmentName", "Gun"), ("maxStack", (short)20), ("consumeDistance", (short)5));
        s.Pickaxe = Asset<Inv_Pickaxe>(("itemName", "Pickaxe"), ("fillmentName", ""), ("consumePerUse", (short)0), ("consumeDistance", (short)2));
        s.Soil = Asset<Inv_Soil>(("itemName", "Soil"), ("fillmentName", "Soil"), ("maxStack", (short)20), ("consumeDistance", (short)2));

        GameObject effect = Prefab("HitEffect");
        // One ParticleSystem serves both the TriggerEffect and the EffectDirectionAdjuster.
        ParticleSystem particles = effect.AddComponent<ParticleSystem>();
        s.HitEffect = Fields.Set(effect.AddComponent<TriggerEffect>(), ("particles", particles));
        Fields.Set(effect.AddComponent<EffectDirectionAdjuster>(), ("sys", particles));

        GameObject projectile = Prefab("Projectile");
        s.Projectile = projectile.AddComponent<Cobj_Projectile>();
        ProjectileMover projectileMover = Fields.Set(projectile.AddComponent<ProjectileMover>(), ("clientObject", s.Projectile),
            ("movementPassType", ObjectMovementFlag.Bullets), ("movementSpeed", 10f));
        projectileMover.enabled = false;
        // Against the humanoid's maximum health of 100, hits of 34 add up to 68 after two and 102
        // after three, the first total past 100.
        Fields.Set(s.Projectile, ("objectType", ObjectType.liveObject), ("mover", projectileMover), ("damage", Fields.Set(new Damage(), ("amount", 34f))),
            ("health", Health(projectile, s.Projectile, 1f)));
        // Set only now, because the Gun asset was made before the projectile existed.
        Fields.Set(s.Gun, ("projectilePrefab", s.Projectile));

        // The plain drop item carries a stack with a null reference and size 0, which
        // GameSession.State leaves out; the soil pile carries 5 Soil.
        s.DropItem = Item("Item", null, 0);
        s.SoilPile = Item("SoilPile", s.Soil, 5);

        GameObject sight = Prefab("AimSight");
        GameObject humanoid = Prefab("Humanoid");
        // Model is a child of the humanoid and the only entry in rendererObjects, so its
        // MeshRenderer is the one OnSpawn gives the team material.
        GameObject model = Prefab("Model", humanoid.transform);
        model.AddComponent<MeshRenderer>();
        s.Humanoid = humanoid.AddComponent<Cobj_HumanoidCreature>();
        ObjectHealth health = Health(humanoid, s.Humanoid, 100f);
        InputReceiver receiver = humanoid.AddComponent<InputReceiver>();
        // The handler is added here but wired only at the end, once the mover, aim and inventory
        // exist to be handed to it.
        DefaultCreatureInputHandler handler = humanoid.AddComponent<DefaultCreatureInputHandler>();
        // The jump curve rises to 1.2 at its midpoint and settles at 1 at the end. The fall curve
        // is a straight line from 0 to 1.
        CreatureMover mover = Fields.Set(humanoid.AddComponent<CreatureMover>(), ("clientObject", s.Humanoid), ("movementSpeed", 5f), ("maxIncreasePerTile", (byte)3),
            ("jumpCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1))),
            ("fallCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1))));
        // It starts disabled. GameSession.Busy counts an enabled mover on the player as an action
        // still running and keeps stepping frames, up to 500.
        mover.enabled = false;
        // The slots hold 10 Gun, 1 Pickaxe and 5 Soil, in that order.
        Inventory inventory = Fields.Set(humanoid.AddComponent<Inventory>(), ("stacks", new List<InventoryStack> { Stack(s.Gun, 10), Stack(s.Pickaxe, 1), Stack(s.Soil, 5) }));
        // The AimSight component goes on the separate AimSight prefab, which the aim receives as
        // sightPrefab together with a Marker prefab.
        CreatureAim aim = Fields.Set(humanoid.AddComponent<CreatureAim>(), ("clientObject", s.Humanoid), ("inventory", inventory),
            ("sightPrefab", Fields.Set(sight.AddComponent<AimSight>(), ("moveSpeed", 5f))), ("markerPrefab", Prefab("Marker")));
        Fields.Set(handler, ("inputReceiver", receiver), ("ClientCreature", s.Humanoid), ("mover", mover), ("aim", aim), ("inventory", inventory));
        EffectSpawner effects = Fields.Set(humanoid.AddComponent<EffectSpawner>(), ("prefab", s.HitEffect), ("spawnPoint", humanoid.transform));
        // Takes the onHit event out of the health component and adds the effect spawner's Spawn to
        // it; that spawner uses the HitEffect prefab at the humanoid's own transform.
        Fields.Get<FloatEvent>(health, "onHit").AddVoidPersistentListener(effects.Spawn);
        s.BotTree = BuildBotTree();
        // height 10 puts UpperBound ten steps above ObjectHeight. OnSpawn gives the creature an
        // AiCreatureController running this BotTree as its default control.
        Fields.Set(s.Humanoid, ("objectType", ObjectType.botObject), ("height", (byte)10), ("blockMask", ObjectBlockMask.Walk),
            ("rendererObjects", new List<GameObject> { model }), ("health", health), ("aim", aim), ("mover", mover),
            ("inputHandler", handler), ("inputReceiver", receiver), ("behaviourTree", s.BotTree), ("viewRange", (ushort)5));
    }

    /// <summary>
    /// A bot hunts: with an enemy in sight it walks up, aims and shoots; else it looks around, and wanders when it
    /// finds none.
    /// </summary>
    private static BehaviourTreeSO BuildBotTree()
    {
        // This one asset, with maxDistance 8, is both the Attack branch's enter condition and the
        // Found slot's condition in Search.
        AiCond_HasTarget hasTarget = Asset<AiCond_HasTarget>(("maxDistance", 8f));
        // Shoot runs only while health is above 0.25 and leaves the branch when its test fails or
        // its action completes. Wander's health test sets only HpStatus, so its amount keeps the
        // asset's default. Its pattern has two entries: one with count 2 and one turning Right,
        // each other field at its default.
        return Asset<BehaviourTreeSO>(("behaviourTree", new List<BehaviourTreeBranch> {
            Branch("Attack", hasTarget,
                Slot("Approach", null, Asset<AiAct_MoveTowardsTileSO>(("stopDistance", (byte)2))),
                Slot("Aim", null, Asset<AiAct_AimAtTargetTileSO>()),
                Slot("Shoot", Asset<AiCond_HealthPercentage>(("HpStatus", equalityEnum.moreThan), ("percentage", 0.25f)), Asset<AiAct_ShootTargetTileSO>(), exitIfFalse: true, exitIfComplete: true)),
            Branch("Search", null,
                Slot("Look", null, Asset<AiAct_FindTargetSO>()),
                Slot("Found", hasTarget, Asset<AiAct_ThinkSO>(), exitIfComplete: true),
                Slot("Wander", Asset<AiCond_HealthAmount>(("HpStatus", equalityEnum.moreThan)), Asset<AiAct_MovePatternSO>(("pattern", new List<AiAct_MovePatternSO.DirectionCount> {
                    Fields.Set(new AiAct_MovePatternSO.DirectionCount(), ("count", 2)), Fields.Set(new AiAct_MovePatternSO.DirectionCount(), ("relativeDirection", RelativeAimDirection.Right)) }))),
                Slot("Turn", null, Asset<AiAct_RotateDirectionSO>(("relativeDirection", RelativeAimDirection.Left))),
                Slot("Step", null, Asset<AiAct_MoveDirectionSO>(), exitIfComplete: true)) }));
    }

    /// <summary>
    /// The slots array is copied into a new list, so the branch does not hold the params array
    /// itself.
    /// </summary>
    private static BehaviourTreeBranch Branch(string name, ConditionNodeSO condition, params BehaviourBranchSlot[] slots) =>
        Fields.Set(new BehaviourTreeBranch(), ("name", name), ("branchEnterCondition", condition), ("branchSlots", new List<BehaviourBranchSlot>(slots)));

    /// <summary>
    /// Both exit flags default to false, and a null condition is stored as given.
    /// </summary>
    private static BehaviourBranchSlot Slot(string name, ConditionNodeSO condition, ActionNodeSO action, bool exitIfFalse = false, bool exitIfComplete = false) =>
        Fields.Set(new BehaviourBranchSlot(), ("name", name), ("branchSlotCondition", condition), ("action", action),
            ("exitBranchIfFalse", exitIfFalse), ("exitBranchIfComplete", exitIfComplete));

    /// <summary>
    /// Each item prefab gets its own ObjectHealth with a maximum of 1.
    /// </summary>
    private static Cobj_Item Item(string name, InventoryItemSO item, short count)
    {
        GameObject prefab = Prefab(name);
        Cobj_Item itemObject = prefab.AddComponent<Cobj_Item>();
        Fields.Set(itemObject, ("objectType", ObjectType.itemObject), ("stack", Stack(item, count)), ("health", Health(prefab, itemObject, 1f)));
        return itemObject;
    }

    private static ObjectHealth Health(GameObject prefab, ClientObject clientObject, float maxHealth) =>
        Fields.Set(prefab.AddComponent<ObjectHealth>(), ("clientObject", clientObject), ("maxHealth", maxHealth));

    /// <summary>
    /// Builds a fresh stack on every call, so no two objects share one.
    /// </summary>
    private static InventoryStack Stack(InventoryItemSO item, short count) => Fields.Set(new InventoryStack(), ("reference", item), ("stackSize", count));

    /// <summary>
    /// Each preset gets its own SpawnObjectNoLocationSo asset wrapping the single prefab.
    /// </summary>
    private static PresetSpawnLocation Preset(ClientObject prefab, RawLocationData location) =>
        Fields.Set(new PresetSpawnLocation(), ("objectSpawn", Asset<SpawnObjectNoLocationSo>(("clientObjects", Objects(prefab)))), ("location", location));

    private static ObjectSpawner.ObjectSpawnPool Pool(ObjectSpawnPoolType type, ClientObject prefab) =>
        Fields.Set(new ObjectSpawner.ObjectSpawnPool(), ("type", type), ("prefabs", Objects(prefab)));

    private static List<ClientObject> Objects(ClientObject prefab) => new List<ClientObject> { prefab };

    /// <summary>
    /// Each asset is made with CreateInstance and then filled. A name that no field of T or its
    /// base types declares makes Fields.Find throw MissingFieldException.
    /// </summary>
    private static T Asset<T>(params (string, object)[] values) where T : ScriptableObject => Fields.Set(ScriptableObject.CreateInstance<T>(), values);

    private static GameObject Prefab(string name, Transform parent = null) => Engine.NewPrefab(name, parent);

    /// <summary>
    /// Deactivated at once, so the object stays switched off while its components and fields are
    /// added.
    /// </summary>
    private static GameObject Inactive(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }
}
