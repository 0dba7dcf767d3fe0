/*
 * Asset listing random props by name, each with an integer ItemProbability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RandomPropsConfigData : ScriptableObject
{
    public List<RandomProp> PropsList;

    [Serializable]
    public class RandomProp
    {
        public string ItemName;
        public int ItemProbability;
    }
}
