/*
 * Runs the bot behaviour tree as a whole and in parts: the scene's full tree driving a bot against
 * an enemy, each action node alone inside a small harness tree, condition nodes answering against
 * seeded tree properties, and the branch and slot rules of BehaviourTreeInstance. Flag returns a
 * preset answer and counts how often it is checked. Mark counts how often the tree asks it for a
 * new instance, and that instance completes on its first update. Tree, Branch and Slot build
 * assets by field name through Fields.Set, and TreeOf reads a bot's live tree back so tests can
 * inspect or seed its Properties.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests
{
    /// <summary>A condition whose answer the test sets, counting how often it is asked.</summary>
    private class Flag : ConditionNodeSO
    {
        public bool Value;
        /// <summary>
        /// Calls is never reset, so a test reading it across several updates must take the
        /// difference, as the budget check at the end does.
        /// </summary>
        public int Calls;
        public override bool IsTrue(BehaviourTreeInstance host) { Calls++; return Value; }
    }

    /// <summary>An action that counts its starts and completes on its first update.</summary>
    private class Mark : ActionNodeSO
    {
        public int Runs;
        /// <summary>
        /// Runs counts requests for a new instance, not updates. A positive Runs on the marker slot
        /// after the action under test therefore shows the tree moved past that action.
        /// </summary>
        public override ActionNodeInstance GetNewAiAction(BehaviourTreeInstance host) { Runs++; Done done = new Done(); done.Setup(host); return done; }
        private class Done : ActionNodeInstance
        {
            public override bool IsComplete { get; protected set; }
            public override BehaviourTreeInstance Tree { get; protected set; }
            public override void Setup(BehaviourTreeInstance host) => Tree = host;
            /// <summary>
            /// IsComplete starts false and becomes true only in Update, so the tree sees this
            /// action unfinished until it has been updated once.
            /// </summary>
            public override void Update() => IsComplete = true;
        }
    }

    private static Flag Condition(bool value) { Flag f = ScriptableObject.CreateInstance<Flag>(); f.Value = value; return f; }

    /// <summary>
    /// Only the behaviourTree field is set; ToList gives the asset its own list rather than the
    /// params array.
    /// </summary>
    private static BehaviourTreeSO Tree(params BehaviourTreeBranch[] branches) => Play.Asset<BehaviourTreeSO>(("behaviourTree", branches.ToList()));

    /// <summary>
    /// A null condition goes straight in as the branch enter condition. The tree test expects a
    /// branch with a null condition to be entered.
    /// </summary>
    private static BehaviourTreeBranch Branch(ConditionNodeSO condition, bool returnToStart, params BehaviourBranchSlot[] slots) =>
        Fields.Set(new BehaviourTreeBranch(), ("branchEnterCondition", condition), ("returnToStartOnExit", returnToStart), ("branchSlots", slots.ToList()));

    private static BehaviourBranchSlot Slot(ActionNodeSO action, ConditionNodeSO condition = null, bool exitIfFalse = false, bool exitIfComplete = false) =>
        Fields.Set(new BehaviourBranchSlot(), ("action", action), ("branchSlotCondition", condition), ("exitBranchIfFalse", exitIfFalse), ("exitBranchIfComplete", exitIfComplete));

    /// <summary>
    /// The field is fetched by its name as a string, so renaming it is not caught by the compiler.
    /// </summary>
    private static BehaviourTreeInstance TreeOf(Cobj_HumanoidCreature bot) => Fields.Get<BehaviourTreeInstance>(bot.Controller, "behaviourInstance");

    /// <summary>A team 1 bot running the action, then a marker that shows the action completed, then a long think.</summary>
    private static (Cobj_HumanoidCreature bot, Mark done) Bot(ActionNodeSO action, ClientTile tile)
    {
        Mark done = ScriptableObject.CreateInstance<Mark>();
        // The branch has no enter condition and returns to start on exit. The 10000-frame think in
        // the last slot holds the tree there rather than looping back to the action while a test
        // waits.
        return (Play.Enemy(tile, 1, Tree(Branch(null, true, Slot(action), Slot(done), Slot(Play.Asset<AiAct_ThinkSO>(("frames", (short)10000)))))), done);
    }

    [Fact]
    public void Bot_FindsAnEnemyWalksUpAimsAndShootsIt()
    {
        GameSession s = Play.Alone(10);
        ClientTile start = Play.Step(s.Player.ParentTile, 4, 2);
        Cobj_HumanoidCreature bot = Play.Enemy(start, 1, s.Scene.BotTree);
        ClientTile enemyTile = Play.Step(start, 3, 5);
        Cobj_HumanoidCreature enemy = Play.Enemy(enemyTile);
        // 400 frames cover the whole find, walk, aim and shoot sequence. Each assertion checks one
        // stage left a trace: the stored enemy, a new tile nearer the enemy, and enemy health
        // below its starting 100.
        Play.Frames(400);
        Assert.Same(enemy, TreeOf(bot).Properties.enemyObject);
        Assert.NotSame(start, bot.ParentTile);
        // Nearer is measured as straight-line distance between global locations, not path length.
        Assert.True(Vector2.Distance(bot.ParentTile.GlobalLocation, enemyTile.GlobalLocation) < Vector2.Distance(start.GlobalLocation, enemyTile.GlobalLocation));
        Assert.True(enemy.Health.CurrentHealth < 100);
    }

    [Fact]
    public void Actions_FindMoveAimShootStepPatternAndRotateThenComplete()
    {
        GameSession s = Play.Alone(10);
        ClientTile start = Play.Step(s.Player.ParentTile, 1, 3);
        Cobj_HumanoidCreature enemy = Play.Enemy(Play.Step(start, 3, 2));
        // Each action runs in its own harness bot from the same start tile, and that bot is
        // destroyed before the next is made, so only one harness bot acts at a time.
        var (finder, found) = Bot(Play.Asset<AiAct_FindTargetSO>(), start);
        Play.Frames(60);
        Assert.Same(enemy, TreeOf(finder).Properties.enemyObject);
        // FindTarget stores both the enemy and the tile it stands on.
        Assert.Same(enemy.ParentTile, TreeOf(finder).Properties.targetTile);
        Assert.True(found.Runs > 0);
        finder.Destroy();

        // With stopDistance 2 the walker is expected to halt between 1.1 and 2 units from a tile
        // six steps away, not on that tile.
        var (walker, arrived) = Bot(Play.Asset<AiAct_MoveTowardsTileSO>(("stopDistance", (byte)2), ("withinViewRange", false)), start);
        TreeOf(walker).Properties.targetTile = Play.Step(start, 1, 6);
        Play.Frames(100);
        Assert.InRange(Vector2.Distance(walker.ParentTile.GlobalLocation, Play.Step(start, 1, 6).GlobalLocation), 1.1f, 2f);
        Assert.True(arrived.Runs > 0);
        walker.Destroy();
        // With no settings given and no targetTile seeded, the move action completes without
        // moving: after 4 frames the bot is still on start and the marker has run.
        var (idle, idleDone) = Bot(Play.Asset<AiAct_MoveTowardsTileSO>(), start);
        Play.Frames(4);
        Assert.Same(start, idle.ParentTile);
        Assert.True(idleDone.Runs > 0);
        idle.Destroy();

        // The first enemy is removed so only the one three steps ahead in direction 0 remains for
        // aiming and shooting.
        enemy.Destroy();
        Cobj_HumanoidCreature ahead = Play.Enemy(Play.Step(start, 0, 3));
        var (aimer, aimed) = Bot(Play.Asset<AiAct_AimAtTargetTileSO>(), start);
        TreeOf(aimer).Properties.targetTile = ahead.ParentTile;
        Play.Frames(30);
        Assert.Same(ahead.ParentTile, aimer.Aim.AimTarget);
        Assert.True(aimed.Runs > 0);
        aimer.Destroy();

        var (shooter, shot) = Bot(Play.Asset<AiAct_ShootTargetTileSO>(), start);
        // After 30 frames one round is spent (the gun stack starts at 10 elsewhere in these tests,
        // so 9 means one shot), but the marker has not run, so the shoot action is still going.
        // Forty frames later it has completed.
        Play.Frames(30);
        Assert.Equal(9, shooter.Inventory().SelectedStack.StackSize);
        Assert.Equal(0, shot.Runs);
        Play.Frames(40);
        Assert.True(shot.Runs > 0);
        shooter.Destroy();
        ahead.Destroy();

        // The test expects one step to the tile in direction 1 within 20 frames.
        var (stepper, stepped) = Bot(Play.Asset<AiAct_MoveDirectionSO>(("useRelativeDirection", false)), start);
        Play.Frames(20);
        Assert.Same(Play.Step(start, 1), stepper.ParentTile);
        Assert.True(stepped.Runs > 0);
        stepper.Destroy();

        // A single DirectionCount with count 2 is expected to end the bot two steps out in
        // direction 1 after 40 frames.
        var (walkerOfPattern, patterned) = Bot(Play.Asset<AiAct_MovePatternSO>(("pattern", new System.Collections.Generic.List<AiAct_MovePatternSO.DirectionCount> {
            Fields.Set(new AiAct_MovePatternSO.DirectionCount(), ("useRelativeDirection", false), ("count", 2)) })), start);
        Play.Frames(40);
        Assert.Same(Play.Step(start, 1, 2), walkerOfPattern.ParentTile);
        Assert.True(patterned.Runs > 0);
        walkerOfPattern.Destroy();

        var (turner, turned) = Bot(Play.Asset<AiAct_RotateDirectionSO>(("useRelativeDirection", false), ("staticDirection", AimDirection.Right)), start);
        Play.Frames(6);
        Assert.Equal(AimDirection.UpLeft, turner.Aim.CurrentAimDirection);
        Assert.True(turned.Runs > 0);
        // A move pattern asset with no pattern set yields an instance that is already complete
        // before any update.
        Assert.True(Play.Asset<AiAct_MovePatternSO>().GetNewAiAction(TreeOf(turner)).IsComplete);

        // With frames 3 the think stays incomplete through three updates and completes on the
        // fourth.
        ActionNodeInstance think = Play.Asset<AiAct_ThinkSO>(("frames", (short)3)).GetNewAiAction(TreeOf(turner));
        for (int i = 0; i < 3; i++) think.Update();
        Assert.False(think.IsComplete);
        think.Update();
        Assert.True(think.IsComplete);
    }

    [Fact]
    public void Conditions_AnswerTrueAndFalse()
    {
        GameSession s = Play.Alone();
        Cobj_HumanoidCreature bot = Play.Enemy(Play.Step(s.Player.ParentTile, 4, 2), 1);
        BehaviourTreeInstance tree = TreeOf(bot);
        // With maxDistance 3, an enemy three steps away counts and one four steps away does not.
        AiCond_HasTarget hasEnemy = Play.Asset<AiCond_HasTarget>(("maxDistance", 3f));
        // With enemy false the condition answers from teamObject. The player is two steps from the
        // bot, so the answer is true once the player is set.
        AiCond_HasTarget hasMate = Play.Asset<AiCond_HasTarget>(("enemy", false), ("maxDistance", 3f));
        Assert.False(hasEnemy.IsTrue(tree));
        tree.Properties.enemyObject = Play.Enemy(Play.Step(bot.ParentTile, 1, 3));
        Assert.True(hasEnemy.IsTrue(tree));
        tree.Properties.enemyObject = Play.Enemy(Play.Step(bot.ParentTile, 1, 4));
        Assert.False(hasEnemy.IsTrue(tree));
        Assert.False(hasMate.IsTrue(tree));
        tree.Properties.teamObject = s.Player;
        Assert.True(hasMate.IsTrue(tree));

        // From 100, a 50-point hit leaves exactly 50, so equal-to-50 holds, less-than-50 fails and
        // more-than-49 holds.
        bot.Health.Hit(new Damage { Amount = 50 });
        Assert.True(Play.Asset<AiCond_HealthAmount>(("HpStatus", equalityEnum.equal), ("amount", 50f)).IsTrue(tree));
        Assert.False(Play.Asset<AiCond_HealthAmount>(("HpStatus", equalityEnum.lessThan), ("amount", 50f)).IsTrue(tree));
        Assert.True(Play.Asset<AiCond_HealthAmount>(("HpStatus", equalityEnum.moreThan), ("amount", 49f)).IsTrue(tree));
        // The percentage checks expect the same 50 health to read as 0.5: below 0.7, not above it,
        // and equal to 0.5.
        Assert.True(Play.Asset<AiCond_HealthPercentage>(("HpStatus", equalityEnum.lessThan), ("percentage", 0.7f)).IsTrue(tree));
        Assert.False(Play.Asset<AiCond_HealthPercentage>(("HpStatus", equalityEnum.moreThan), ("percentage", 0.7f)).IsTrue(tree));
        Assert.True(Play.Asset<AiCond_HealthPercentage>(("HpStatus", equalityEnum.equal), ("percentage", 0.5f)).IsTrue(tree));
    }

    [Fact]
    public void Tree_FollowsSlotAndBranchConditionsExitRulesAndTheBudget()
    {
        GameSession s = Play.Alone();
        Cobj_HumanoidCreature host = Play.Enemy(Play.Step(s.Player.ParentTile, 4, 2), 1);
        Mark a = ScriptableObject.CreateInstance<Mark>(), b = ScriptableObject.CreateInstance<Mark>(), c = ScriptableObject.CreateInstance<Mark>();
        // Run zeroes the shared Mark counters and builds a fresh tree on the same host for each
        // case, so the counts reflect only that case's updates.
        BehaviourTreeInstance Run(BehaviourTreeSO so, int updates)
        {
            a.Runs = b.Runs = c.Runs = 0;
            BehaviourTreeInstance tree = new BehaviourTreeInstance(so, host);
            for (int i = 0; i < updates; i++) tree.Update();
            return tree;
        }

        // A false slot condition without exitIfFalse skips slot a, and b still runs within the
        // same single update.
        Run(Tree(Branch(null, false, Slot(a, Condition(false)), Slot(b))), 1);
        Assert.Equal((0, 1), (a.Runs, b.Runs));
        // With exitIfFalse the false condition leaves the whole branch, so b is skipped and the
        // next branch's c runs, all in one update.
        Run(Tree(Branch(null, false, Slot(a, Condition(false), exitIfFalse: true), Slot(b)), Branch(null, false, Slot(c))), 1);
        Assert.Equal((0, 0, 1), (a.Runs, b.Runs, c.Runs));
        // Over 3 updates, a completes and exitIfComplete leaves the branch instead of going on to
        // b. Without returnToStart the tree moves on to c, so a runs once.
        Run(Tree(Branch(null, false, Slot(a, exitIfComplete: true), Slot(b)), Branch(null, false, Slot(c))), 3);
        Assert.Equal((1, 0, 1), (a.Runs, b.Runs, c.Runs));
        // With returnToStartOnExit the exit goes back to the first branch, so a starts twice in 3
        // updates and c never runs.
        Run(Tree(Branch(null, true, Slot(a, exitIfComplete: true), Slot(b)), Branch(null, false, Slot(c))), 3);
        Assert.Equal((2, 0, 0), (a.Runs, b.Runs, c.Runs));
        Run(Tree(Branch(Condition(false), false, Slot(a)), Branch(null, false, Slot(b))), 1);
        Assert.Equal((0, 1), (a.Runs, b.Runs));

        Flag never = Condition(false);
        // The same always-false Flag guards the first branch and the only slot of the second, so
        // nothing can run. Each update must stop after at most MaxConditionChecksPerFrame checks
        // instead of looping.
        BehaviourTreeInstance stuck = Run(Tree(Branch(never, false, Slot(a)), Branch(null, false, Slot(b, never))), 1);
        Assert.InRange(never.Calls, 1, stuck.Tree.MaxConditionChecksPerFrame);
        int calls = never.Calls;
        stuck.Update();
        // Measuring the difference shows the budget holds on later updates too, and that each
        // update checks at least once.
        Assert.InRange(never.Calls - calls, 1, stuck.Tree.MaxConditionChecksPerFrame);
        Assert.Equal((0, 0), (a.Runs, b.Runs));
    }
}
