/*
 * Row type with camera settings: distance, heights, far plane, field of view, and IsFix stored as
 * a float.
 */
using UnityEngine;
public class CameraProperty : CsvRow
{
    public float Distance { get; private set; }
    public float Height { get; private set; }
    public float CenterHeight { get; private set; }
    public float IsFix { get; private set; }
    public float Far { get; private set; }
    public float Fov { get; private set; }
}
