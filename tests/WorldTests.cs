/*
 * xUnit tests that build a new GameSession or PreviewSession in each test and check four areas:
 * how the ground mesh is laid out, the hex-grid location maths and world queries, when chunks are
 * active, and how input events are queued. Private state such as the mesh is read through
 * Fields.Get. Play.Frames advances the engine so that queued updates take effect before the
 * assertions run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    private static RawLocationData Raw(int cx, int cy, int tx, int ty) => new RawLocationData(cx, cy, tx, ty);

    [Fact]
    public void Preview_RendersEveryTileAndRegenerateRendersAFreshWorld()
    {
        PreviewSession preview = new PreviewSession();
        Mesh mesh = Fields.Get<Mesh>(preview.Ground, "mesh");
        // Each tile owns 14 vertices and 30 triangle indices, so 4096 tiles give 57344 vertices,
        // the count that regenerate reports.
        Assert.Equal(4096, preview.RenderedTiles());
        Assert.Equal(4096 * 14, mesh.vertices.Length);
        Assert.Equal(4096 * 30, mesh.triangles.Length);
        ClientWorld world = Fields.Get<ClientWorld>(preview.Level, "clientWorld");
        int tile = world.Chunks[1, 1].Tiles[5, 5].MeshProperties.TileIndex, up = world.Chunks[1, 1].Tiles[5, 4].MeshProperties.TileIndex;
        // Index 20 of a tile's triangle block points at vertex 12 of the tile above it, so the
        // wall between them reuses the neighbour's vertices.
        Assert.Equal(up * 14 + 12, mesh.triangles[tile * 30 + 20]);
        Vector2[] uvs = mesh.uv;
        Assert.Equal("rendered tiles 4096, ground mesh vertices 57344\n", preview.Execute("regenerate"));
        // Regenerate writes new UVs but keeps one UV for each vertex.
        Assert.NotEqual(uvs, mesh.uv);
        Assert.Equal(4096 * 14, mesh.uv.Length);
    }

    [Fact]
    public void GroundMesh_HoldsEachTileAtItsIndexJoinsWallsAndReusesFreedIndices()
    {
        new GameSession();
        GroundMeshRenderer ground = GroundMeshRenderer.instance;
        Mesh mesh = Fields.Get<Mesh>(ground, "mesh");
        ClientTile center = Play.Game.RenderedTiles[0].ClientTile;
        // o is the tile's first vertex, found from its TileIndex times 14.
        int i = center.MeshProperties.TileIndex, o = i * 14;
        Vector2 at = center.GlobalLocation;
        Assert.Equal(new Vector3(at.x - 0.5f, center.PhysicalHeight, at.y), mesh.vertices[o]);
        Assert.Equal(new Vector3(at.x + 0.25f, center.PhysicalHeight, at.y + 0.5f), mesh.vertices[o + 2]);
        // The first six indices are two top-face triangles that use only the tile's own vertices
        // 0, 1, 2 and 4.
        Assert.Equal(new[] { o, o + 2, o + 4, o, o + 1, o + 2 }, mesh.triangles.Skip(i * 30).Take(6));
        float id = center.GlobalMaterialId;
        // U picks a column out of 64 from the material id plus a quarter-column offset.
        Assert.Equal(new Vector2((id + 0.25f) / 64, 1), mesh.uv[o + 1]);
        Assert.Equal(new Vector2(2f / 64, 1 - 1f / 64), mesh.uv[o + 6]);
        int up = Play.Step(center, 1).MeshProperties.TileIndex * 14;
        // Indices 18 to 23 join the tile's vertices 7 and 8 to vertices 11 and 12 of its
        // direction-1 neighbour.
        Assert.Equal(new[] { o + 8, o + 7, up + 12, o + 8, up + 12, up + 11 }, mesh.triangles.Skip(i * 30 + 18).Take(6));

        ClientTile edge = Play.Step(center, 1, 4);
        int e = edge.MeshProperties.TileIndex * 14;
        // Four steps out, this tile has no rendered neighbour in direction 1, so the wall
        // triangles fold onto its own vertices 7 and 8 and draw nothing.
        Assert.Equal(new[] { e + 8, e + 7, e + 8, e + 8, e + 8, e + 7 }, mesh.triangles.Skip(edge.MeshProperties.TileIndex * 30 + 18).Take(6));

        center.UpdateTile(center.CurrentHeight, 130);
        Play.Frames(1);
        // Material 130 is expected to land at column 2, offset by 128/4096 in V.
        Assert.Equal(new Vector2((2 + 0.25f) / 64, 1 - 128f / 4096), mesh.uv[center.MeshProperties.TileIndex * 14 + 1]);

        Vector3[] vertices = mesh.vertices;
        ground.UpdateTileHeight(center.MeshProperties);
        Play.Frames(1);
        Assert.NotSame(vertices, mesh.vertices);
        ground.UpdateTileMaterial(center.MeshProperties);
        Play.Frames(1);
        Assert.Equal(mesh.uv.Length, mesh.vertices.Length);
        // After the height and material updates, the arrays still hold 14 vertices and 14 UVs for
        // every 30 triangle indices.
        Assert.Equal(mesh.triangles.Length / 30 * 14, mesh.vertices.Length);

        ClientTile outside = Play.Step(center, 4, 7);
        edge.Derender();
        outside.Render();
        // Rendering reuses the index that Derender freed, and the derendered tile is marked with
        // -1.
        Assert.Equal(e / 14, outside.MeshProperties.TileIndex);
        Assert.Equal(-1, edge.MeshProperties.TileIndex);
    }

    [Fact]
    public void WorldQueries_GiveRingsAndAreasInOrderClippedToTheWorld()
    {
        new GameSession();
        BaseWorld world = Play.Game.BaseWorld;
        ClientTile center = Play.Tile(1, 1, 4, 5);
        // Radius 3 gives the centre, then the six neighbours, then ring 2. Ring 2 alternates the
        // tile two steps out in direction d with the tile in direction d+6.
        List<RawLocationData> area = world.GetTilesAt2(center.TileLocation, 3);
        RawLocationData c = new RawLocationData(center.TileLocation);
        List<RawLocationData> expected = new List<RawLocationData> { c };
        for (int d = 0; d < 6; d++) expected.Add(c.GetSurroundingTileLocation(d));
        for (int d = 0; d < 6; d++) { expected.Add(c.GetSurroundingTileLocation(d, 2)); expected.Add(c.GetSurroundingTileLocation(d + 6)); }
        Assert.Equal(expected, area);
        Assert.Empty(world.GetTilesAt2(center.TileLocation, 0));
        // Radius 4 gives 1 + 6 + 12 + 18 = 37 distinct tiles.
        Assert.Equal(37, world.GetTilesAt2(center.TileLocation, 4).Distinct().Count());

        List<ClientTile> circle = world.GetValidTilesOnCircle(center, 2);
        Assert.Equal(12, circle.Count);
        Assert.Same(Play.Step(center, 4, 2), circle[0]);
        // The ring starts two steps out in direction 4. Each later tile is one step from the
        // previous one in direction (k-1)/2, so the walk takes two steps in each direction from 0
        // to 5.
        for (int k = 1; k < 12; k++) Assert.Same(Play.Step(circle[k - 1], (k - 1) / 2), circle[k]);
        Assert.Equal(new[] { center }, world.GetValidTilesOnCircle(center, 0));
        // Radius 0 gives only the centre, and a negative radius gives nothing.
        Assert.Empty(world.GetValidTilesOnCircle(center, -1));

        ClientTile corner = Play.Tile(0, 0, 0, 0);
        // At the world corner, only 4 of the 12 ring tiles are valid.
        Assert.Equal(4, world.GetValidTilesOnCircle(corner, 2).Count);
        Assert.Equal(new[] { corner, Play.Tile(0, 0, 0, 1), Play.Tile(0, 0, 1, 0) }, world.GetValidTilesAround(corner, 2).OrderBy(t => t.LocalTileId));

        // Moving three tiles in direction 11 from (2,5) stops at (0,5), and direction 1 stops at
        // (2,2).
        Assert.Same(Play.Tile(0, 0, 0, 5), new LocationData(0, 0, 2, 5).GetFurthestValidClientTile(11, 3));
        Assert.Same(Play.Tile(0, 0, 2, 2), new LocationData(0, 0, 2, 5).GetFurthestValidClientTile(1, 3));
        Assert.Same(corner, corner.TileLocation.GetFurthestValidClientTile(0, 2));
    }

    [Fact]
    public void RawLocation_NormalisesAndStepsByColumnParityAndKnowsTheWorldBounds()
    {
        new GameSession();
        // Chunks hold 16 tiles per side. Tile x -1 becomes chunk -1 tile 15, and tile y 20 becomes
        // chunk 1 tile 4. With true, the out-of-world chunk -1 is clamped to chunk 0 tile 0.
        Assert.Equal(Raw(-1, 1, 15, 4), Raw(0, 0, -1, 20).GetValidatedRawLocation());
        Assert.Equal(Raw(0, 1, 0, 4), Raw(0, 0, -1, 20).GetValidatedRawLocation(true));
        Assert.Equal(new LocationData(3, 3, 15, 15), Raw(3, 3, 40, 40).GetValidatedLocation());
        // 35 = 2 × 16 + 3, so it becomes chunk 2 tile 3.
        Assert.Equal(Raw(2, 0, 3, 0), Raw(0, 0, 35, 0).GetValidatedRawLocation());
        Assert.False(Raw(0, 0, -1, 20).IsWithinWorldBounds());
        // Tile 16 of chunk 3 is chunk 4, past the edge. Tile 31 of chunk 0 is chunk 1 tile 15,
        // which is still inside.
        Assert.False(Raw(3, 0, 16, 0).IsWithinWorldBounds());
        Assert.True(Raw(2, 0, 16, 31).IsWithinWorldBounds());

        Assert.Equal(Raw(0, 0, 1, 4), Raw(0, 0, 2, 5).GetSurroundingTileLocation(0));
        Assert.Equal(Raw(0, 0, 2, 5), Raw(0, 0, 3, 5).GetSurroundingTileLocation(0));
        Assert.Equal(Raw(0, 0, 3, 5), Raw(0, 0, 2, 5).GetSurroundingTileLocation(3));
        // The same direction gives a different y offset depending on whether x is odd or even:
        // from column 2 it goes to (3,5), from column 3 it goes to (4,6).
        Assert.Equal(Raw(0, 0, 4, 6), Raw(0, 0, 3, 5).GetSurroundingTileLocation(3));
        Assert.Equal(Raw(0, 0, 2, 8), Raw(0, 0, 2, 5).GetSurroundingTileLocation(4, 3));
        // A step past tile 15 comes out already normalised into the next chunk.
        Assert.Equal(Raw(1, 1, 0, 1), Raw(0, 0, 15, 15).GetSurroundingTileLocation(9));
        // Direction 12 leaves the location unchanged.
        Assert.Equal(Raw(0, 0, 2, 5), Raw(0, 0, 2, 5).GetSurroundingTileLocation(12));
    }

    [Fact]
    public void Chunk_FilesObjectsByTypeAndStaysActiveOnlyWhileSomethingLives()
    {
        new GameSession();
        ClientTile tile = Play.Tile(0, 0, 5, 5);
        ClientChunk chunk = tile.ClientChunk;
        Play.Frames(1);
        Assert.DoesNotContain(chunk, Play.Game.ClientWorld.ActiveChunks);
        Cobj_Item item = (Cobj_Item)ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.drop, 0, tile);
        Assert.Contains(item, chunk.ItemObjects);
        // An item is filed in ItemObjects but does not make the chunk active.
        Assert.DoesNotContain(chunk, Play.Game.ClientWorld.ActiveChunks);

        Cobj_HumanoidCreature bot = Play.Enemy(Play.Step(tile, 1));
        Assert.Contains(bot, chunk.BotObjects);
        // A spawned bot makes the chunk active at once, and one frame with the empty tree lets it
        // drop out again.
        Assert.Contains(chunk, Play.Game.ClientWorld.ActiveChunks);
        Play.Frames(1);
        Assert.DoesNotContain(chunk, Play.Game.ClientWorld.ActiveChunks);
        bot.IsActive = true;
        bot.ChangeObjectType(ObjectType.liveObject);
        bot.ChangeObjectType(ObjectType.botObject);
        Play.Frames(2);
        Assert.Contains(chunk, Play.Game.ClientWorld.ActiveChunks);
        Assert.Contains(bot, chunk.BotObjects);
        // Changing to liveObject and back leaves the bot filed only under BotObjects.
        Assert.DoesNotContain(bot, chunk.LiveObjects);

        bot.IsActive = false;
        tile.Render();
        Play.Frames(1);
        // With the bot inactive, the chunk is still active after Render and a frame.
        Assert.Contains(chunk, Play.Game.ClientWorld.ActiveChunks);
    }

    [Fact]
    public void Input_OverridesItsBlockAndTheHandlerWaitsOrDrops()
    {
        GameSession s = Play.Alone();
        InputReceiver receiver = s.Player.InputReceiver;
        receiver.AddInputEvent(InputEventType.moveToDirection, 1, true, true);
        receiver.AddInputEvent(InputEventType.aim, 3, true, true);
        receiver.AddInputEvent(InputEventType.moveToTile, new List<int> { 0, 0, 0, 0 }, true);
        // Adding aim with both flags set replaces the moveToDirection event that also had both
        // flags set, while moveToTile stays.
        Assert.Equal(new[] { InputEventType.aim, InputEventType.moveToTile }, receiver.InputEventStack.Select(e => e.InputEventType));
        receiver.AddInputEvent(InputEventType.aim, 3, false, true);
        // With the first flag false, a second aim is added instead of replacing the earlier one.
        Assert.Equal(3, receiver.InputEventStack.Count);
        receiver.InputEventStack.Clear();

        receiver.AddInputEvent(InputEventType.moveToDirection, (int)MoveDirection.Up, true, true);
        Play.Frames(2);
        receiver.AddInputEvent(InputEventType.inventoryMove, 1, true, true);
        receiver.AddInputEvent(InputEventType.drop, -1, true, false);
        receiver.AddInputEvent(InputEventType.switchPlayer, new List<int>(), true, true);
        Play.Frames(1);
        // After one frame, the drop and switchPlayer events are gone and only inventoryMove is
        // still waiting.
        Assert.Equal(new[] { InputEventType.inventoryMove }, receiver.InputEventStack.Select(e => e.InputEventType));
        s.Execute("wait 12");
        Assert.Empty(receiver.InputEventStack);
        // Waiting 12 frames empties the stack, and the inventoryMove event sets SelectedSlot to 1.
        Assert.Equal(1, s.Player.Inventory().SelectedSlot);
    }
}
