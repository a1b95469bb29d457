/*
 * Teleports the object to integer x and z between -75 and 74, at height 0.5.
 */
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine;

public class SimpleMultiplayerPlayer : MonoBehaviour
{
    public void OnTeleport()
    {
        gameObject.transform.position = new Vector3(Random.Range(-75, 75), 0.5f, Random.Range(-75, 75));
    }
}
