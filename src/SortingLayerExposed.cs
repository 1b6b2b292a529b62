/*
 * An empty component that runs in edit mode and is listed under Rendering in the Add Component
 * menu.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Rendering/SortingLayerExposed")]
public class SortingLayerExposed : MonoBehaviour
{
}
