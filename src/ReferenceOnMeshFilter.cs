/*
 * Data component naming a mesh and the position, rotation and scale offsets that
 * Creator.UpdateObj2 copies into the placement preview.
 */
using UnityEngine;

public class ReferenceOnMeshFilter : MonoBehaviour
{
    public MeshFilter Mesh;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;
    public Vector3 offsetScale;
}
