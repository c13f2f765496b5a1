/*
 * Holds a position, scale and rotation, starting at the origin with unit scale and no rotation.
 */
using UnityEngine;

public class VirtualTransform
{
 public Vector3 position;

 public Vector3 lossyScale;

 public Quaternion rotation;

 public VirtualTransform ()
 {
  position = new Vector3 (0, 0, 0);
  lossyScale = new Vector3 (1, 1, 1);
  rotation = Quaternion.Euler (0, 0, 0);
 }
}
