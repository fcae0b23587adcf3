/*
 * Minimum and maximum pair bounding one class point range.
 */
using UnityEngine;

public struct ClassPoint
{
	public int _min;
	public int _max;
};
