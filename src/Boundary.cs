/*
 * Serializable holder for minimum and maximum limits on each axis.
 */
using System;
using UnityEngine;

[Serializable]
public class Boundary
{
    public float xMin, xMax, yMin, yMax, zMin, zMax;
}
