/*
 * Checks movement and aiming: keyboard and gamepad steps, refused steps, walking a path,
 * Pathfinder rules, and the aim's length, direction and sight. Tests push commands through
 * GameSession.Execute or queued input events. They then check the player's tile, its registration
 * on that tile and chunk, and that the rendered view follows it. Teleport jumps the player without
 * walking.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MoveTests
{
    /// <summary>Puts the object on the tile and lets the aim sight settle there.</summary>
    private static void Teleport(ClientObject o, ClientTile tile)
    {
        o.SetParentTile(tile);
        // The transform is set by hand after SetParentTile so the position matches the tile at
        // once.
        o.transform.position = tile.GlobalPosition;
        Play.Frames(15);
    }

    [Fact]
    public void Keyboard_EveryKeyStepsItsWay()
    {
        GameSession s = Play.Alone(9);
        // Each key is paired with the direction index it should step in. W, V, Y and B each appear
        // twice, and the test expects the two presses to step in different directions.
        var keys = new (string key, int direction)[] {
            ("E", 0), ("R", 1), ("F", 2), ("C", 3), ("X", 4), ("S", 5), ("U", 6), ("I", 7), ("K", 8), ("M", 9), ("N", 10), ("H", 11),
            ("W", 5), ("W", 0), ("V", 3), ("V", 2), ("Y", 6), ("Y", 7), ("B", 10), ("B", 9),
            ("Keypad8", 1), ("Keypad2", 4), ("Keypad9", 2), ("Keypad3", 3), ("Keypad1", 5), ("Keypad7", 0), ("Keypad6", 3), ("Keypad4", 0) };
        foreach ((string key, int direction) in keys)
        {
            // The expected tile is taken from the current tile before each key, so every entry
            // depends on the steps before it.
            ClientTile expected = Play.Step(s.Player.ParentTile, direction);
            s.Execute(key);
            Assert.Same(expected, s.Player.ParentTile);
            Assert.Contains(s.Player, expected.RegisteredObjects);
            Assert.Equal(expected.TileLocation, Play.Game.RenderedTiles[0]);
        }
        Assert.Equal(s.Player.ParentTile.GlobalPosition, s.Player.transform.position);
    }

    [Fact]
    public void Keyboard_RefusesTooHighBlockedAndOffWorldSteps()
    {
        GameSession s = Play.Alone();
        ClientTile start = s.Player.ParentTile;
        // A neighbour at 204 is refused, while one at 203 can be climbed.
        Play.Step(start, 1).UpdateTile(204, 5);
        s.Execute("R");
        Assert.Same(start, s.Player.ParentTile);
        Play.Step(start, 1).UpdateTile(203, 5);
        s.Execute("R");
        Assert.Same(Play.Step(start, 1), s.Player.ParentTile);

        ClientTile here = s.Player.ParentTile;
        // An enemy on the next tile blocks the step.
        Play.Enemy(Play.Step(here, 4));
        s.Execute("X");
        Assert.Same(here, s.Player.ParentTile);

        // With DirectionOffset 1, U (direction 6 in the table above) steps to direction 7. The
        // offset is reset so later steps use plain directions.
        s.Player.Mover.DirectionOffset = 1;
        Play.Step(here, 0).UpdateTile(230, 5);
        Play.Step(here, 1).UpdateTile(230, 5);
        s.Execute("U");
        Assert.Same(Play.Step(here, 7), s.Player.ParentTile);
        s.Player.Mover.DirectionOffset = 0;

        // From the corner tile, both E and R are refused and the player stays.
        ClientTile corner = Play.Tile(0, 0, 0, 0);
        Teleport(s.Player, corner);
        s.Execute("E");
        s.Execute("R");
        Assert.Same(corner, s.Player.ParentTile);

        ClientChunk oldChunk = s.Player.ParentChunk;
        // Teleporting into chunk (1, 0) removes the player from its old chunk's list. Stepping E
        // across the chunk edge to tile (0, 0, 15, 4), set to the same height, moves the
        // registration back.
        Teleport(s.Player, Play.Tile(1, 0, 0, 5));
        Assert.DoesNotContain(s.Player, oldChunk.PlayerObjects);
        Play.Tile(0, 0, 15, 4).UpdateTile(s.Player.ParentTile.CurrentHeight, 5);
        s.Execute("E");
        Assert.Same(Play.Tile(0, 0, 15, 4), s.Player.ParentTile);
        Assert.Contains(s.Player, Play.Tile(0, 0, 15, 4).ClientChunk.PlayerObjects);
        Assert.DoesNotContain(s.Player, Play.Tile(1, 0, 0, 5).ClientChunk.PlayerObjects);
    }

    [Fact]
    public void MoveToTile_WalksThePathAroundAWallOrStays()
    {
        GameSession s = Play.Alone(8);
        ClientTile start = s.Player.ParentTile;
        ClientTile target = Play.Step(start, 1, 4);
        // Three tiles on the direct line are raised to 220, so the walk must go around them to
        // reach the tile four steps out.
        for (short d = 1; d <= 3; d++) Play.Step(start, 1, d).UpdateTile(220, 5);
        s.Player.InputReceiver.AddInputEvent(InputEventType.moveToTile, new List<int> { target.TileLocation.Chunk.X, target.TileLocation.Chunk.Y, target.TileLocation.Tile.X, target.TileLocation.Tile.Y });
        s.Execute("wait 100");
        Assert.Same(target, s.Player.ParentTile);

        ClientTile walled = Play.Step(target, 4, 6);
        // A target ringed on all six sides by tiles at 230 cannot be reached, so the player stays
        // where it was.
        for (int d = 0; d < 6; d++) Play.Step(walled, d).UpdateTile(230, 5);
        s.Player.InputReceiver.AddInputEvent(InputEventType.moveToTile, new List<int> { walled.TileLocation.Chunk.X, walled.TileLocation.Chunk.Y, walled.TileLocation.Tile.X, walled.TileLocation.Tile.Y });
        s.Execute("wait 100");
        Assert.Same(target, s.Player.ParentTile);
    }

    [Fact]
    public void Pathfinder_HeightBlockAndExitRules()
    {
        GameSession s = Play.Alone();
        ClientTile from = Play.Step(s.Player.ParentTile, 4), to = Play.Step(from, 2);
        // A null destination is refused.
        Assert.False(Pathfinder.CanMoveTo(from, null, ObjectMovementFlag.Walk, 1));
        // Raised to 202, the tile is refused with a height limit of 1 and allowed with 2. Stepping
        // back down is allowed even with 0.
        to.UpdateTile(202, 5);
        Assert.False(Pathfinder.CanMoveTo(from, to, ObjectMovementFlag.Walk, 1));
        Assert.True(Pathfinder.CanMoveTo(from, to, ObjectMovementFlag.Walk, 2));
        Assert.True(Pathfinder.CanMoveTo(to, from, ObjectMovementFlag.Walk, 0));

        // An enemy on the tile blocks walking but not bullets.
        Play.Enemy(to);
        Assert.False(Pathfinder.CanMoveTo(from, to, ObjectMovementFlag.Walk, 5));
        Assert.True(Pathfinder.CanMoveTo(from, to, ObjectMovementFlag.Bullets, 5));
        // With exitBlockMask set to Bullets and the player registered again, bullets cannot leave
        // its tile, but walking still can.
        Fields.Set(s.Player, ("exitBlockMask", ObjectBlockMask.Bullets));
        s.Player.ParentTile.RegisterObject(s.Player);
        Assert.False(Pathfinder.CanMoveTo(s.Player.ParentTile, from, ObjectMovementFlag.Bullets, 5));
        Assert.True(Pathfinder.CanMoveTo(s.Player.ParentTile, Play.Step(s.Player.ParentTile, 1), ObjectMovementFlag.Walk, 5));

        // The diagonal in direction 9 passes while only the direction 3 neighbour is high, and is
        // refused once the direction 4 neighbour is high too.
        ClientTile far = Play.Step(from, 9);
        Play.Step(from, 3).UpdateTile(230, 5);
        Assert.True(Pathfinder.CanMoveToDiagonal(from, far, 9, ObjectMovementFlag.Walk, 1));
        Play.Step(from, 4).UpdateTile(230, 5);
        Assert.False(Pathfinder.CanMoveToDiagonal(from, far, 9, ObjectMovementFlag.Walk, 1));

        // The path runs from the target back toward the start and leaves the start tile out.
        List<ClientTile> path = new Pathfinder().FindPath(from, Play.Step(from, 5, 3), ObjectMovementFlag.Walk, 1);
        Assert.Equal(new[] { Play.Step(from, 5, 3), Play.Step(from, 5, 2), Play.Step(from, 5, 1) }, path);
        Assert.Empty(new Pathfinder().FindPath(from, null, ObjectMovementFlag.Walk, 1));
    }

    [Fact]
    public void Gamepad_MovesAimsUsesAndSwitchesTurnedByThePivot()
    {
        GameSession s = new GameSession();
        Play.Flatten(s.Player.ParentTile, 4);
        ClientTile start = s.Player.ParentTile;
        // MoveY1=1 steps in direction 1. With the camera pivot turned 180 degrees, the same input
        // steps back to start.
        s.Execute("MoveY1=1");
        Assert.Same(Play.Step(start, 1), s.Player.ParentTile);
        Fields.Get<Transform>(Cameraman.instance, "pivot").eulerAngles = new Vector3(0, 180, 0);
        s.Execute("MoveY1=1");
        Assert.Same(start, s.Player.ParentTile);

        // AimX1=-1 aims UpLeft, and Fire1 spends one round.
        s.Execute("AimX1=-1");
        Assert.Equal(AimDirection.UpLeft, s.Player.Aim.CurrentAimDirection);
        s.Execute("Fire1");
        Assert.Equal(9, s.Player.Inventory().SelectedStack.StackSize);

        Cobj_HumanoidCreature first = s.Player;
        s.Execute("SwitchLeft1");
        Assert.Same(Play.Game.Teammates[1], s.Player);
        Assert.True(first.IsAIController());
    }

    [Fact]
    public void Aim_LengthensShortensFlipsTurnsAndTheSightGlides()
    {
        GameSession s = Play.Alone();
        CreatureAim aim = s.Player.Aim;
        // Six LeftUp inputs stop at distance 5, reaching the tile five steps out in direction 0.
        for (int i = 0; i < 6; i++) aim.AddInput(AimDirection.LeftUp);
        Assert.Equal(5, aim.AimDistance);
        Assert.Same(Play.Step(s.Player.ParentTile, 0, 5), aim.AimTarget);
        // Five inputs the other way shorten the aim to 1 and turn it to RightDown.
        for (int i = 0; i < 5; i++) aim.AddInput(AimDirection.RightDown);
        Assert.Equal(AimDirection.RightDown, aim.CurrentAimDirection);
        Assert.Equal(1, aim.AimDistance);
        // Down turns the aim to DownRight and Up turns it back. The renderer's yaw is -90 + 30 *
        // 7, which is 120 degrees.
        aim.AddInput(AimDirection.Down);
        Assert.Equal(AimDirection.DownRight, aim.CurrentAimDirection);
        aim.AddInput(AimDirection.Up);
        Assert.Equal(AimDirection.RightDown, aim.CurrentAimDirection);
        Assert.Equal(-90 + 30 * 7, s.Player.RendererObjects[0].transform.localEulerAngles.y);

        // Right after the turns the sight is still moving. Twelve frames later it has stopped on
        // the target tile.
        Assert.True(aim.IsBusy());
        Play.Frames(12);
        Assert.False(aim.IsBusy());
        Assert.Equal(aim.AimTarget.GlobalPosition, aim.SightInstance.transform.position);
    }
}
