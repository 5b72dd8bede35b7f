/*
 * Serializable palette entry that pairs a material id with spawn odds changing linearly with
 * height.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MaterialPaletteItem
{
    [SerializeField]
    private ushort materialId = 0;
    [SerializeField]
    private short oddsAtBaseHeight = 0; //Attribute: '<amount if height is BaseHeight>'
    [SerializeField]
    private short oddIncreasePerHeight = 0; //Attribute: '...for every height level more'

    public ushort MaterialId
    {
        get { return materialId; }
    }

    public short OddsAtBaseHeight
    {
        get { return oddsAtBaseHeight; }
    }

    public short OddIncreasePerHeight
    {
        get { return oddIncreasePerHeight; }
    }

    /// <summary>
    /// Odds are base + increase * (TileBaseHeight - height), clamped to 0..1000; e.g. base 100,
    /// increase 5, TileBaseHeight 200 and height 190 gives 150.
    /// </summary>
    public int GetOdds(short currentHeight)
    {
        return Math.Clamp(
                    OddsAtBaseHeight + OddIncreasePerHeight * (StaticValues.TileBaseHeight - currentHeight),
                    0, 1000);
    }
}
