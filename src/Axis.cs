/*
 * Bit-flag axes: X=1, Y=2, Z=4 combine with OR (X|Y is 3), and All sets every non-sign bit.
 */
using UnityEngine;

public enum Axis
{
    X = (1 << 0),
    Y = (1 << 1),
    Z = (1 << 2),
    All = int.MaxValue
}
