/*
 * Checks a whole GameSession: the start builds the terrain, a team of three, enemy bots, item
 * spawns and the rendered view; play again replaces all of it; switching and death move control
 * between teammates until the game ends. Spawner assets, the effect spawner and tile pinging are
 * also called directly. Each test starts its own GameSession and reads state through
 * GameManager.instance or Play.Game. Fixed counts such as 61 rendered tiles and 14 vertices per
 * tile are pinned by the assertions, so a change to view range or tile mesh shape makes them fail.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartGame_BuildsWorldArmyControlSpawnsAndView()
    {
        GameSession session = new GameSession();
        GameManager game = GameManager.instance;
        // More than 20 distinct tile heights across all chunks shows the terrain is varied, not
        // flat.
        Assert.Equal(4, game.ClientWorld.Chunks.GetLength(0));
        Assert.True(game.ClientWorld.Chunks.Cast<ClientChunk>().SelectMany(c => c.Tiles.Cast<ClientTile>()).Select(t => t.CurrentHeight).Distinct().Count() > 20);

        Assert.Equal(3, game.Teammates.Count);
        Assert.All(game.Teammates, t => Assert.Equal(1, t.TeamId));
        // Spawn point 1 is where the team starts. Spawn point 0 marks the one chunk kept free of
        // team 0 bots, as the loop below checks.
        Assert.Same(game.BaseWorld.SpawnPoints[1].ClientTile, game.Teammates[0].ParentTile);
        Assert.Same(session.Player, game.Teammates[0]);
        Assert.NotNull(session.Player.Aim.MarkerInstance);
        // Only the player is a render area; the AI teammates add no view of their own.
        Assert.Equal(new IViewRange[] { session.Player }, game.RenderAreas);
        Assert.True(game.Teammates[1].IsAIController() && game.Teammates[2].IsAIController());

        foreach (ClientChunk chunk in game.ClientWorld.Chunks)
        {
            bool spawnChunk = chunk.BaseChunk.ChunkCoordinates == game.BaseWorld.SpawnPoints[0].Chunk;
            // A chunk holds a team 0 bot exactly when it is not the chunk of spawn point 0.
            Assert.Equal(!spawnChunk, chunk.BotObjects.Any(o => o.TeamId == 0));
        }
        Assert.Equal(61, game.RenderedTiles.Count);
        Assert.All(game.RenderedTiles, l => Assert.True(l.ClientTile.MeshProperties.IsRendered));
        Assert.True(game.IsRunning);
    }

    [Fact]
    public void PlayAgain_DestroysTheOldGameAndBuildsANewOne()
    {
        GameSession session = new GameSession();
        Cobj_HumanoidCreature oldPlayer = session.Player;
        ClientWorld oldWorld = Play.Game.ClientWorld;
        // Fire1 spends a round before the restart, so the stack size of 10 checked afterwards
        // shows the new player got a fresh inventory.
        session.Execute("Fire1");
        session.Execute("play");
        // == uses Unity's destroyed-object equality, so this passes once the old player's
        // GameObject is destroyed even though the reference is still held.
        Assert.True(oldPlayer == null);
        Assert.NotSame(oldWorld, Play.Game.ClientWorld);
        Assert.Equal(3, Play.Game.Teammates.Count);
        Assert.Equal(new IViewRange[] { session.Player }, Play.Game.RenderAreas);
        Assert.Equal(61, Play.Game.RenderedTiles.Count);
        // 61 rendered tiles times 14 vertices each: the ground mesh matches the new view.
        Assert.Equal(61 * 14, Fields.Get<Mesh>(GroundMeshRenderer.instance, "mesh").vertices.Length);
        Assert.Equal(2, Play.Spawned<Cobj_Item>().Count);
        Assert.Equal(10, session.Player.Inventory().SelectedStack.StackSize);
    }

    [Fact]
    public void SwitchPlayer_MovesControlToTheFirstOrLastBotTeamMate()
    {
        GameSession session = new GameSession();
        Cobj_HumanoidCreature first = session.Player;
        // SwitchLeft1 hands control to Teammates[1], and SwitchRight1 from there to Teammates[2].
        // The old player becomes an AI bot without an aim marker, and the view recentres on the
        // new player's tile.
        session.Execute("SwitchLeft1");
        Assert.Same(Play.Game.Teammates[1], session.Player);
        Assert.True(first.IsAIController());
        Assert.Equal(ObjectType.botObject, first.ObjectType);
        Assert.True(first.Aim.MarkerInstance == null);
        Assert.Equal(new IViewRange[] { session.Player }, Play.Game.RenderAreas);
        Assert.Equal(session.Player.ParentTile.TileLocation, Play.Game.RenderedTiles[0]);
        Assert.True(session.Scene.SwitchSound.isPlaying);
        session.Execute("SwitchRight1");
        Assert.Same(Play.Game.Teammates[2], session.Player);
    }

    [Fact]
    public void Death_HandsControlToATeamMateThenGameOver()
    {
        GameSession session = new GameSession();
        // 500 damage kills the player; after 20 frames control has passed to Teammates[2] as a
        // player object.
        session.Player.Health.Hit(new Damage { Amount = 500 });
        session.Execute("wait 20");
        Assert.Same(Play.Game.Teammates[2], session.Player);
        Assert.Equal(ObjectType.playerObject, session.Player.ObjectType);
        // Dead teammates already compare equal to null through Unity equality, so they are
        // filtered out before being hit.
        foreach (Cobj_HumanoidCreature mate in Play.Game.Teammates.Where(t => t != null))
            mate.Health.Hit(new Damage { Amount = 500 });
        // With everyone dead the player is null but the game keeps running with the menu hidden.
        // Only after 10 more frames does it stop and show the menu.
        session.Execute("wait 25");
        Assert.Null(session.Player);
        Assert.True(Play.Game.IsRunning);
        Assert.False(session.Scene.Buttons.Menu.activeSelf);
        session.Execute("wait 10");
        Assert.False(Play.Game.IsRunning);
        Assert.True(session.Scene.Buttons.Menu.activeSelf);
    }

    [Fact]
    public void Spawners_PlacePresetsFillCellsAndRandomOddsOutsideTheSpawnChunk()
    {
        GameSession session = new GameSession();
        // Exactly two items exist, at fixed (chunk X, chunk Y, tile X, tile Y) places; the tuples
        // are sorted so the comparison does not depend on spawn order.
        Assert.Equal(new[] { (0, 3, 5, 6), (1, 1, 3, 3) }, Play.Spawned<Cobj_Item>()
            .Select(i => ((int)i.ParentTile.TileLocation.Chunk.X, (int)i.ParentTile.TileLocation.Chunk.Y, (int)i.ParentTile.TileLocation.Tile.X, (int)i.ParentTile.TileLocation.Tile.Y)).OrderBy(x => x));
        foreach (ClientObject spawned in Play.Spawned<ClientObject>())
        {
            Assert.Equal("Spawnable", spawned.tag);
            Assert.Matches("^(Humanoid|SoilPile)_[0-9]+$", spawned.name);
        }
        Assert.All(Play.Spawned<Cobj_HumanoidCreature>().Except(Play.Game.Teammates), c => Assert.Equal(0, c.TeamId));

        ClientChunk chunk = Play.Game.ClientWorld.Chunks[0, 0];
        // Splitting the chunk 4 ways gives 4 by 4 cells four tiles wide, and 2 per cell makes 32
        // tasks.
        SpawnObjectFillSo fill = Play.Asset<SpawnObjectFillSo>(("clientObjects", new List<ClientObject> { session.Scene.Humanoid }), ("chunkSplit", (byte)4), ("amountPerSplit", (byte)2));
        List<SpawnTask> tasks = fill.GetSpawns(chunk);
        Assert.Equal(32, tasks.Count);
        // Tasks come cell by cell with X outermost: task i lies in cell (i / 8, i / 2 % 4). For
        // example, task 10 is in cell (1, 1).
        for (int i = 0; i < 32; i++)
            Assert.Equal((i / 8, i / 2 % 4), (tasks[i].GetValidLocation.Tile.X / 4, tasks[i].GetValidLocation.Tile.Y / 4));
        // Without oddsPerChunk set, the random spawner yields nothing for this chunk.
        Assert.Empty(Play.Asset<SpawnObjectRandomSo>(("clientObjects", new List<ClientObject> { session.Scene.Humanoid })).GetSpawns(chunk));
        SpawnObjectRandomSo random = Play.Asset<SpawnObjectRandomSo>(("clientObjects", new List<ClientObject> { session.Scene.Humanoid }), ("oddsPerChunk", 2.5f));
        // oddsPerChunk 2.5 must give 2 or 3 spawns per call. Forty draws make a 3 appear, which
        // shows the fractional half is used.
        List<int> counts = Enumerable.Range(0, 40).Select(i => random.GetSpawns(chunk).Count).ToList();
        Assert.All(counts, c => Assert.InRange(c, 2, 3));
        Assert.Contains(3, counts);
    }

    [Fact]
    public void Effects_SpawnAsAChildCopyingThePoseOrAtTheFixedPlace()
    {
        GameSession session = new GameSession();
        GameObject point = new GameObject("Point");
        point.transform.position = new Vector3(1, 2, 3);
        point.transform.eulerAngles = new Vector3(0, 90, 0);
        EffectSpawner spawner = new GameObject("Spawner").AddComponent<EffectSpawner>();
        spawner.prefab = session.Scene.HitEffect;
        spawner.spawnPoint = point.transform;
        spawner.parent = true;
        // The first spawn is parented to the point, the second copies the point's pose without a
        // parent, and the third uses the fixed location because spawnPoint is null.
        spawner.Spawn();
        spawner.parent = false;
        spawner.Spawn();
        spawner.spawnPoint = null;
        spawner.spawnLocation = new Vector3(5, 0, 5);
        spawner.Spawn();
        Play.Frames(1);
        List<TriggerEffect> effects = Play.Spawned<TriggerEffect>();
        Assert.Equal(3, effects.Count);
        Assert.Same(point.transform, effects[0].transform.parent);
        Assert.Null(effects[1].transform.parent);
        Assert.Equal(point.transform.position, effects[1].transform.position);
        Assert.Equal(new Vector3(5, 0, 5), effects[2].transform.position);
        Assert.All(effects, e => Assert.True(e.GetComponent<ParticleSystem>().isPlaying));
        ParticleSystem.MainModule main = effects[1].GetComponent<ParticleSystem>().main;
        Assert.True(main.startRotation3D);
        // The point's 90 degree yaw shows up as a start rotation of -90 degrees about Z, in
        // radians, compared to 4 places. The fixed-location effect gets none.
        Assert.Equal(-90 * Mathf.Deg2Rad, main.startRotationZ, 4);
        Assert.Equal(0, effects[2].GetComponent<ParticleSystem>().main.startRotationZ);
    }

    [Fact]
    public void PingTile_RemovesLayers()
    {
        new GameSession();
        ClientTile tile = Play.Tile(1, 1, 4, 4);
        byte height = tile.CurrentHeight;
        // Pinging with 3 lowers the tile by 3 height units.
        Play.Game.PingTile(tile.BaseTile, 3);
        Assert.Equal(height - 3, tile.CurrentHeight);
    }
}
