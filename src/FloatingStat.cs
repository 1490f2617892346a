/*
 * Holds inspector-set references to two text labels and an icon renderer, with no behavior of its
 * own.
 */
using UnityEngine;

public class FloatingStat : MonoBehaviour
{
    public CCText leftItem;
    public CCText rightItem;
    public Renderer iconRenderer;
}
