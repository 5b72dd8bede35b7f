/*
 * Editor asset holding a behaviour tree: an ordered list of branches that are tried in turn, and
 * the cap on steps one tree update may take while searching for a branch and slot.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "newAiBehaviourTree", menuName = "AI/BehaviourTree")]
public class BehaviourTreeSO : ScriptableObject
{
    [SerializeField] private byte maxConditionChecksPerFrame = 20;
    [SerializeField] private List<BehaviourTreeBranch> behaviourTree = new List<BehaviourTreeBranch>();

    public byte MaxConditionChecksPerFrame { get => maxConditionChecksPerFrame; private set => maxConditionChecksPerFrame = value; }
    public List<BehaviourTreeBranch> BehaviourTree { get => behaviourTree; private set => behaviourTree = value; }
}
