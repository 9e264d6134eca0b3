/*
 * Plain data holder pairing an id and validity flag with two points.
 */
using UnityEngine;

namespace Briletro {
 public class CameraScriptDestination {
  public bool Invalid;
  public int Id;
  public Vector3 Destination;
  public Vector3 Temporary;
 }
}
