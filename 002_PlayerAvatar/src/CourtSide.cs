/*
 * Names the two court halves; zero, the default, matches neither side.
 */
using System;
using UnityEngine;

[Serializable]
public enum CourtSide
{
    Left = 1, 
    Right = 2, 
}
