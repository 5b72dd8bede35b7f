/*
 * Checks items and their effects: the gun's projectile, hits and death, health limits and events,
 * collision filtering, the pickaxe and soil tools, slot switching, dropping, merging stacks and
 * the rules for use. Tests drive the player through session commands, with Q to use and digits to
 * switch or drop, or call the inventory, aim and health objects directly. They often read or set
 * private fields by name through Fields. From the assertions, slot 0 holds the gun with 10 rounds,
 * slot 1 the pickaxe, and slot 2 soil with 5.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    private static Damage Damage(float amount) => new Damage { Amount = amount };

    /// <summary>Aims the player's creature straight up at the given distance.</summary>
    private static void AimUp(Cobj_HumanoidCreature player, int distance)
    {
        player.Aim.AddInput(AimDirection.Up);
        player.Aim.AddInput(AimDirection.Up);
        for (int i = 1; i < distance; i++) player.Aim.AddInput(AimDirection.Up);
        // 15 frames let the sight settle on the new target before callers read it.
        Play.Frames(15);
    }

    [Fact]
    public void Shoot_ProjectileArcsToTheFirstEnemyAndDies()
    {
        GameSession s = Play.Alone(12);
        ClientTile enemyTile = Play.Step(s.Player.ParentTile, 1, 3);
        Cobj_HumanoidCreature enemy = Play.Enemy(enemyTile);
        Cobj_HumanoidCreature behind = Play.Enemy(Play.Step(enemyTile, 1));
        AimUp(s.Player, 3);
        Assert.Same(enemyTile, s.Player.Aim.AimTarget);

        // Q fires: one round is spent at once. Forty frames later the first enemy has dropped from
        // 100 to 66 while the one behind it is untouched, so the shot stops at the first creature
        // and the projectile is gone.
        s.Execute("Q");
        Assert.Equal(9, s.Player.Inventory().SelectedStack.StackSize);
        s.Execute("wait 40");
        Assert.Equal(66, enemy.Health.CurrentHealth);
        Assert.Equal(100, behind.Health.CurrentHealth);
        Assert.Empty(Play.Spawned<Cobj_Projectile>());

        enemy.Destroy();
        behind.Destroy();
        // On flattened ground with no enemies, the projectile starts live at height 204. After 100
        // frames it rests 20 steps out as a despawning object.
        Play.Flatten(s.Player.ParentTile, 22);
        s.Execute("Q");
        Cobj_Projectile flying = Play.Spawned<Cobj_Projectile>().Single();
        Assert.Equal(ObjectType.liveObject, flying.ObjectType);
        Assert.Equal(204, flying.ObjectHeight);
        s.Execute("wait 100");
        Assert.Same(Play.Step(s.Player.ParentTile, 1, 20), flying.ParentTile);
        Assert.Equal(ObjectType.despawningObject, flying.ObjectType);

        // A tile two steps ahead raised to 215 stops the next shot one step out.
        Play.Step(s.Player.ParentTile, 1, 2).UpdateTile(215, 5);
        Input.PressKey(KeyCode.Q);
        Play.Frames(15);
        Cobj_Projectile blocked = Play.Spawned<Cobj_Projectile>().Last();
        Assert.Same(Play.Step(s.Player.ParentTile, 1, 1), blocked.ParentTile);
        Assert.Equal(ObjectType.despawningObject, blocked.ObjectType);
    }

    [Fact]
    public void Damage_HitsPlayTheEffectAndDeathDespawnsThenDestroys()
    {
        GameSession s = Play.Alone();
        ClientTile tile = Play.Step(s.Player.ParentTile, 4, 2);
        Cobj_HumanoidCreature enemy = Play.Enemy(tile);
        // A collision carrying 30 damage takes 100 to 70 and plays one hit effect at the enemy's
        // position.
        enemy.OnCollision(new DamageCollisionEvent(s.Player, Damage(30)));
        Assert.Equal(70, enemy.Health.CurrentHealth);
        TriggerEffect effect = Play.Spawned<TriggerEffect>().Single();
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(enemy.transform.position, effect.transform.position);

        // Health floors at 0, and the enemy is listed among its chunk's despawning objects at
        // once.
        enemy.Health.Hit(Damage(100));
        Assert.Equal(0, enemy.Health.CurrentHealth);
        Assert.Contains(enemy, enemy.ParentChunk.DespawningObjects);
        // After 2 frames a DeathKnock exists; 3 frames later the body has tipped about Z but not
        // X; 15 frames after that the object is destroyed and unregistered from its tile and
        // chunk.
        Play.Frames(2);
        Assert.NotNull(Fields.Get<DeathKnock>(enemy, "knockInstance"));
        Play.Frames(3);
        Assert.NotEqual(0, enemy.transform.eulerAngles.z);
        Assert.Equal(0, enemy.transform.eulerAngles.x);
        Play.Frames(15);
        Assert.True(enemy == null);
        Assert.Null(enemy.ParentTile);
        Assert.Null(enemy.ParentChunk);
        Assert.DoesNotContain(enemy, tile.RegisteredObjects);
        Assert.DoesNotContain(enemy, tile.ClientChunk.DespawningObjects);
    }

    [Fact]
    public void Health_ClampsHealsIgnoresAndFiresItsEvents()
    {
        GameSession s = Play.Alone();
        ObjectHealth health = s.Player.Health;
        int healed = 0, died = 0;
        Fields.Get<FloatEvent>(health, "onHeal").AddListener(x => healed++);
        Fields.Get<UnityEngine.Events.UnityEvent>(health, "onDeath").AddListener(() => died++);
        // Negative damage heals: 100 plus 20 gives 120, Hit returns true and onHeal fires once.
        Assert.True(health.Hit(Damage(-20)));
        Assert.Equal(120, health.CurrentHealth);
        Assert.Equal(1, healed);
        // With ignoreDamage set, Hit returns false and health is unchanged.
        Fields.Set(health, ("ignoreDamage", true));
        Assert.False(health.Hit(Damage(500)));
        Assert.Equal(120, health.CurrentHealth);
        Fields.Set(health, ("ignoreDamage", false));
        // 500 damage floors health at 0, fires onDeath once, and marks the player despawning and
        // inactive.
        health.Hit(Damage(500));
        Assert.Equal(0, health.CurrentHealth);
        Assert.Equal(1, died);
        Assert.Equal(ObjectType.despawningObject, s.Player.ObjectType);
        Assert.False(s.Player.IsActive);
    }

    [Fact]
    public void Collide_SkipsSelfTeamAndOtherHeights()
    {
        GameSession s = Play.Alone();
        Cobj_HumanoidCreature mate = Play.Enemy(Play.Step(s.Player.ParentTile, 4), 1);
        Cobj_HumanoidCreature enemy = Play.Enemy(Play.Step(s.Player.ParentTile, 4, 2));
        DamageCollisionEvent hit = new DamageCollisionEvent(s.Player, Damage(1));
        // The attacker never collides with itself, and a teammate is skipped until CollideWithTeam
        // is set.
        Assert.False(s.Player.Collide(hit));
        Assert.False(mate.Collide(hit));
        hit.CollideWithTeam = true;
        Assert.True(mate.Collide(hit));
        Assert.True(enemy.Collide(hit));
        // An object one unit above the attacker's UpperBound is missed, while one exactly at
        // UpperBound is hit, so the bound is inclusive.
        enemy.ObjectHeight = (byte)(s.Player.UpperBound + 1);
        Assert.False(enemy.Collide(hit));
        enemy.ObjectHeight = (byte)s.Player.UpperBound;
        Assert.True(enemy.Collide(hit));
        // A pickup event also counts as a collision. The enemy's 98 health comes from the two
        // 1-point damage hits that connected.
        Assert.True(enemy.Collide(new PickupCollisionEvent(s.Player)));
        Assert.Equal(98, enemy.Health.CurrentHealth);
    }

    [Fact]
    public void Dig_RemovesLayersUnlessRefused()
    {
        GameSession s = Play.Alone();
        s.Execute("2");
        ClientTile target = s.Player.Aim.AimTarget;
        Cobj_Item onTarget = (Cobj_Item)ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.drop, 0, target);
        // One dig leaves the tile at 199 with material 3 and brings the item on it down with it,
        // both in height and in position.
        s.Execute("Q");
        Assert.Equal(199, target.CurrentHeight);
        Assert.Equal(3, target.LocalMaterialId);
        Assert.Equal(199, onTarget.ObjectHeight);
        Assert.Equal(target.GlobalPosition, onTarget.transform.position);
        Play.Frames(1);
        // The mesh stores a tenth of the height: 199 becomes 19.9 at the tile's first vertex, at
        // index TileIndex times 14.
        Assert.Equal(19.9f, Fields.Get<Mesh>(GroundMeshRenderer.instance, "mesh").vertices[target.MeshProperties.TileIndex * 14].y, 3);

        target.UpdateTile(196, 5);
        // The height stays at 196 after Q, and at 0 after the next Q.
        s.Execute("Q");
        Assert.Equal(196, target.CurrentHeight);
        target.UpdateTile(0, 5);
        s.Execute("Q");
        Assert.Equal(0, target.CurrentHeight);
        target.UpdateTile(200, 5);
        // An object on the tile whose block mask includes BreakingGround refuses the dig, so 200
        // stays.
        Fields.Set(onTarget, ("blockMask", ObjectBlockMask.BreakingGround));
        target.RegisterObject(onTarget);
        s.Execute("Q");
        Assert.Equal(200, target.CurrentHeight);
    }

    [Fact]
    public void Soil_AddsALayerUnlessRefused()
    {
        GameSession s = Play.Alone();
        s.Execute("1");
        ClientTile target = s.Player.Aim.AimTarget;
        target.UpdateTile(207, 6);
        // Placing soil on 207 gives 208 with material 5 and leaves 4 in the stack.
        s.Execute("Q");
        Assert.Equal(208, target.CurrentHeight);
        Assert.Equal(5, target.LocalMaterialId);
        Assert.Equal(4, s.Player.Inventory().SelectedStack.StackSize);
        s.Execute("Q");
        Assert.Equal(208, target.CurrentHeight);
        // With the target at 255 and the player's tile at 250, nothing is added.
        target.UpdateTile(255, 6);
        s.Player.ParentTile.UpdateTile(250, 6);
        s.Execute("Q");
        Assert.Equal(255, target.CurrentHeight);
        target.UpdateTile(250, 6);
        Cobj_Item rock = (Cobj_Item)ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.drop, 0, target);
        // An object with BreakingGround on the tile blocks placing soil as well.
        Fields.Set(rock, ("blockMask", ObjectBlockMask.BreakingGround));
        target.RegisterObject(rock);
        s.Execute("Q");
        Assert.Equal(250, target.CurrentHeight);
    }

    [Fact]
    public void SwitchSlot_MovesByOneWrapsAndLogs()
    {
        GameSession s = Play.Alone();
        // Console output is captured for the test and restored in finally, so later tests print
        // normally even if an assertion throws.
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            s.Execute("2");
            Assert.Equal(1, s.Player.Inventory().SelectedSlot);
            s.Execute("1");
            s.Execute("1");
            Assert.Equal(2, s.Player.Inventory().SelectedSlot);
        }
        finally { System.Console.SetOut(console); }
        // Command 2 steps forward from slot 0 to slot 1, and each 1 steps back. Stepping back from
        // slot 0 wraps to slot 2.
        Assert.Equal("Selected 1: Pickaxe\nSelected 0: Gun\nSelected 2: Soil\n", log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void Drop_PutsTheStackOnTheTileAlongTheAim()
    {
        GameSession s = Play.Alone();
        InventoryItemSO gun = s.Player.Inventory().SelectedStack.Reference;
        // The drop lands on the step in direction 0 from the player.
        ClientTile along = Play.Step(s.Player.ParentTile, 0);
        s.Execute("0");
        Assert.Null(s.Player.Inventory().SelectedStack.Reference);
        Cobj_Item item = Play.Spawned<Cobj_Item>().Single();
        Assert.Same(along, item.ParentTile);
        Assert.Same(gun, item.Stack.Reference);
        Assert.Equal(10, item.Stack.StackSize);
        Assert.Contains(item, along.ClientChunk.ItemObjects);
        // Dropping the now-empty slot again spawns nothing, and Drop onto the player's own tile
        // with null returns false.
        s.Execute("0");
        Assert.Single(Play.Spawned<Cobj_Item>());
        Assert.False(s.Player.Inventory().Drop(s.Player.ParentTile, null));
    }

    [Fact]
    public void Stacks_FillByTheRulesUpToMaxStackAndDrainToMinusOne()
    {
        GameSession s = Play.Alone();
        Inventory inventory = s.Player.Inventory();
        // Slot 2 starts with 5 soil, so adding 8 gives 13. A source that is fully moved reads -1,
        // not 0.
        InventoryStack soil = Fields.Set(new InventoryStack(), ("reference", s.Scene.Soil), ("stackSize", (short)8));
        Assert.True(inventory.TryAddStack(soil));
        Assert.Equal(13, inventory.Stacks[2].StackSize);
        Assert.Equal(-1, soil.StackSize);

        // Adding 10 to 13 stops at 20 and leaves 3 in the source. A further add to the full slot
        // returns false, as does adding an empty stack.
        InventoryStack more = Fields.Set(new InventoryStack(), ("reference", s.Scene.Soil), ("stackSize", (short)10));
        Assert.True(inventory.TryAddStack(more));
        Assert.Equal(20, inventory.Stacks[2].StackSize);
        Assert.Equal(3, more.StackSize);
        Assert.False(inventory.TryAddStack(more));
        Assert.False(inventory.Stacks[2].TryAddStack(new InventoryStack()));

        // An empty stack refuses one pickaxe but takes the 3 soil, adopting soil as its reference
        // and draining the source to -1.
        InventoryStack empty = new InventoryStack();
        Assert.False(empty.TryAddStack(Fields.Set(new InventoryStack(), ("reference", s.Scene.Pickaxe), ("stackSize", (short)1))));
        Assert.True(empty.TryAddStack(more));
        Assert.Same(s.Scene.Soil, empty.Reference);
        Assert.Equal(-1, more.StackSize);
    }

    [Fact]
    public void Use_NeedsEnoughAConsumableTargetAndNoCooldown()
    {
        GameSession s = Play.Alone();
        InventoryStack gun = s.Player.Inventory().SelectedStack;
        ClientTile start = s.Player.ParentTile;
        // On tile (0, 0, 0, 0) the aim target is the player's own tile, and the gun refuses to
        // fire.
        s.Player.SetParentTile(Play.Tile(0, 0, 0, 0));
        Assert.Same(s.Player.ParentTile, s.Player.Aim.AimTarget);
        Assert.False(gun.TryUse(s.Player.Aim));
        s.Player.SetParentTile(start);
        // The first use succeeds and an immediate second fails. After 51 frames the stack is set
        // to 0 before the last attempt.
        Assert.True(gun.TryUse(s.Player.Aim));
        Assert.False(gun.TryUse(s.Player.Aim));
        Play.Frames(51);
        Fields.Set(gun, ("stackSize", (short)0));
        Assert.False(gun.TryUse(s.Player.Aim));
        Assert.False(new InventoryStack().TryUse(s.Player.Aim));
    }
}
