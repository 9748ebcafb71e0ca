/*
 * A plain data component with no behaviour: a type string, a scene name and two integer positions
 * set in the inspector.
 */
using UnityEngine;

public class Door : MonoBehaviour {
  public string type = "door";

  public string scenename = "maptest2";
  public int posx;
  public int posy;
}
