/*
 * Asset listing diamond packs, each pairing a diamond count with its cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DiamondConfigData : ScriptableObject
{
    public List<DiamondItem> DiamondList;


    [Serializable]
    public class DiamondItem
    {
        public int DiamondNumebr;
        public int DiamonCost;
    }
}
