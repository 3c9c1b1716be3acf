/*
 * Rejects every raycast point, so UI pointer events pass through this graphic.
 */
using UnityEngine;

public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
	{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
		{
		return false;
		}
	}
