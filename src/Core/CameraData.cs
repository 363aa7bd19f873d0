using System;
using UnityEngine;

/// <summary>
/// One framing of MainCamera: the camera's local position and the rig's rotations in degrees.
/// </summary>
[Serializable]
public class CameraData
{
    public Vector3 m_Position;
    public float   m_VerticalRotation;
    public float   m_HorizontalRotation;
}
