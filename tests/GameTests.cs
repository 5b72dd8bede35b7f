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
        Assert.Equal(4, game.ClientWorld.Chunks.GetLength(0));
        Assert.True(game.ClientWorld.Chunks.Cast<ClientChunk>().SelectMany(c => c.Tiles.Cast<ClientTile>()).Select(t => t.CurrentHeight).Distinct().Count() > 20);

        Assert.Equal(3, game.Teammates.Count);
        Assert.All(game.Teammates, t => Assert.Equal(1, t.TeamId));
        Assert.Same(game.BaseWorld.SpawnPoints[1].ClientTile, game.Teammates[0].ParentTile);
        Assert.Same(session.Player, game.Teammates[0]);
        Assert.NotNull(session.Player.Aim.MarkerInstance);
        Assert.Equal(new IViewRange[] { session.Player }, game.RenderAreas);
        Assert.True(game.Teammates[1].IsAIController() && game.Teammates[2].IsAIController());

        foreach (ClientChunk chunk in game.ClientWorld.Chunks)
        {
            bool spawnChunk = chunk.BaseChunk.ChunkCoordinates == game.BaseWorld.SpawnPoints[0].Chunk;
            Assert.Equal(!spawnChunk, chunk.BotObjects.Any(o => o.TeamId == 0));
        }
        Assert.Equal(61, game.RenderedTiles.Count);
        Assert.All(game.RenderedTiles, l => Assert.True(l.ClientTile.MeshProperties.IsRendered));
        Assert.True(game.IsRunning);
    }
}
