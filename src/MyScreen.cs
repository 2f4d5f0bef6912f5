/*
 * Holds a pair of integer screen dimensions, width and height.
 */
using UnityEngine;

public struct MyScreen
{
	public int width,height;
}
