/*
 * Drives the built scenes from typed lines and reports what a player would see. GameSession builds
 * the game scene and presses Play. For each line it applies the inputs, then runs frames, moving
 * the keyboard input before every frame onto whichever creature the player controls; State lists
 * the spawned creatures and items. PreviewSession builds the preview scene, runs a frame per line
 * and counts the tiles drawn in the ground mesh.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part while a game runs: feeds a typed line as the next frame's input, runs frames until the action is
/// done, and tells what a player would see.
/// </summary>
public class GameSession
{
    public GameScene Scene { get; }
    private MovementInput keyboard;

    public GameSession(byte worldSize = 4)
    {
        Scene = GameScene.Build(worldSize);
        // Presses the menu's Play button and runs at least 3 frames, so the first State already
        // shows the game in play.
        Execute("play");
    }

    /// <summary>The local player's creature; null while no creature is player controlled.</summary>
    public Cobj_HumanoidCreature Player =>
        GameManager.instance.Teammates.FirstOrDefault(t => t != null && t.Controller is PlayerCreatureController);

    /// <summary>
    /// Keys by their KeyCode name, buttons by name, axes as name=value, "wait N", "play". Returns the state after it.
    /// </summary>
    public string Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces change nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only exactly two words led by wait count: "wait 10" runs 10 frames with no input. "wait"
        // alone or "wait 1 2" is taken as ordinary words. A count that is not a number makes
        // int.Parse throw.
        bool waiting = words.Length == 2 && words[0] == "wait";
        int frames = waiting ? int.Parse(words[1]) : 3;
        foreach (string word in waiting ? new string[0] : words)
        {
            string[] axis = word.Split('=');
            // A lone digit becomes its Alpha key name, as 3 becomes Alpha3.
            string keyName = word.Length == 1 && char.IsDigit(word[0]) ? "Alpha" + word : word;
            // Tried in order: play, then name=value as an axis parsed with the invariant culture
            // (MoveX1=-0.5), then a letter-led KeyCode name, else a button. The letter test
            // matters because Enum.TryParse also accepts a bare number; the parse is
            // case-sensitive.
            if (word == "play") Scene.Buttons.Play();
            else if (axis.Length == 2) Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
            else if (char.IsLetter(keyName[0]) && Enum.TryParse(keyName, out KeyCode key)) Input.PressKey(key);
            else Input.PressButton(word);
        }
        // Waiting runs exactly N frames. Otherwise at least 3 run, then more while Busy holds, up
        // to 500. If Busy is true before each of the first 40 frames and false before the 41st, 40
        // frames run.
        for (int i = 0; i < frames || (!waiting && i < 500 && Busy()); i++)
        {
            // Runs before every frame, so the keyboard follows control when it switches to another
            // creature in the middle of a run.
            PlaceKeyboard();
            Engine.RunFrame();
        }
        return State();
    }

    /// <summary>The keyboard input sits on the local player's creature.</summary>
    private void PlaceKeyboard()
    {
        Cobj_HumanoidCreature player = Player;
        // An existing keyboard is destroyed when no creature is player controlled or the player is
        // now on another GameObject.
        if (keyboard != null && (player == null || keyboard.gameObject != player.gameObject))
            UnityEngine.Object.Destroy(keyboard);
        // A new one goes on the player's object and feeds that creature's InputReceiver.
        if (player != null && keyboard == null)
            keyboard = Fields.Set(player.gameObject.AddComponent<MovementInput>(), ("inputReceiver", player.InputReceiver));
    }

    private bool Busy()
    {
        Cobj_HumanoidCreature player = Player;
        // With no player the session is never busy, so a line then runs only its minimum of 3
        // frames.
        return player != null && (player.InputReceiver.InputEventStack.Count > 0 || player.Mover.enabled || player.InputHandler.IsBusy());
    }

    public string State()
    {
        StringBuilder text = new StringBuilder($"menu {(Scene.Buttons.Menu.activeSelf ? "open" : "closed")}\n");
        // Lists only objects tagged Spawnable. It leaves out despawning ones, items whose stack
        // has no reference, and objects that are neither creature nor item.
        foreach (GameObject spawned in GameObject.FindGameObjectsWithTag("Spawnable"))
        {
            Cobj_HumanoidCreature creature = spawned.GetComponent<Cobj_HumanoidCreature>();
            Cobj_Item item = spawned.GetComponent<Cobj_Item>();
            if (creature != null && creature.ObjectType != ObjectType.despawningObject)
            {
                text.Append($"{creature.name} team {creature.TeamId} {(creature.IsAIController() ? "bot" : "player")} {Where(creature.ParentTile)} health {creature.Health.CurrentHealth}");
                // Aim and selected slot are added only for a player-controlled creature.
                if (!creature.IsAIController())
                {
                    Inventory inventory = creature.GetComponent<Inventory>();
                    InventoryStack stack = inventory.SelectedStack;
                    text.Append($" | aim {creature.Aim.CurrentAimDirection} x{creature.Aim.AimDistance} at {Where(creature.Aim.AimTarget)}");
                    text.Append($" | slot {inventory.SelectedSlot} {(stack.Reference == null ? "empty" : stack.Reference.ItemName + " x" + stack.StackSize)}");
                }
                text.Append('\n');
            }
            else if (item != null && item.ObjectType != ObjectType.despawningObject && item.Stack.Reference != null)
                text.Append($"item {item.Stack.Reference.ItemName} x{item.Stack.StackSize} {Where(item.ParentTile)}\n");
        }
        return text.ToString();
    }

    private static string Where(ClientTile tile) =>
        $"chunk {tile.TileLocation.Chunk.X},{tile.TileLocation.Chunk.Y} tile {tile.TileLocation.Tile.X},{tile.TileLocation.Tile.Y} height {tile.CurrentHeight}";
}

/// <summary>The level preview scene: "regenerate" builds and renders a fresh world.</summary>
public class PreviewSession
{
    public LevelManager Level { get; }
    public GroundMeshRenderer Ground => GroundMeshRenderer.instance;

    public PreviewSession()
    {
        // Runs one frame, so the first State reports after the scene has started.
        Level = GameScene.BuildPreview();
        Engine.RunFrame();
    }

    public string Execute(string line)
    {
        // Any other line only runs a frame.
        if (line.Trim() == "regenerate") Level.Regenerate();
        Engine.RunFrame();
        return State();
    }

    /// <summary>Tiles drawn in the ground mesh: slots whose vertices are set.</summary>
    public int RenderedTiles()
    {
        Vector3[] vertices = Fields.Get<Mesh>(Ground, "mesh").vertices;
        int count = 0;
        // Vertices are read in blocks of 14, one block per tile slot, and a block counts when any
        // vertex is non-zero. With 28 vertices, an all-zero first block and a second block with
        // one non-zero vertex give 1. The length must be a multiple of 14, or the last
        // ArraySegment would reach past the array.
        for (int i = 0; i < vertices.Length; i += 14)
            if (new ArraySegment<Vector3>(vertices, i, 14).Any(v => v != Vector3.zero)) count++;
        return count;
    }

    public string State() => $"rendered tiles {RenderedTiles()}, ground mesh vertices {Fields.Get<Mesh>(Ground, "mesh").vertices.Length}\n";
}
