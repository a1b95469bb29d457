// Stand-in for Unity's Input System, not Unity's code: keyboard, actions, joining.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

// Bound to one key (a button), or to up, down, left and right keys (a move).
public class InputAction
{
    internal static List<InputAction> all = new();
    static HashSet<string> held = new();
    string[] keys;
    bool enabled;

    public event Action<CallbackContext> performed, canceled;

    public InputAction(params string[] keys)
    {
        this.keys = keys;
        all.Add(this);
    }

    public void Enable() => enabled = true;

    public void Disable() => enabled = false;

    /// <summary>
    /// Diagonals give (1, 1) here; Unity's 2D vector composite normalizes them by default.
    /// </summary>
    public T ReadValue<T>() => (T)(object)new Vector2(Held(3) - Held(2), Held(0) - Held(1));

    int Held(int key) => held.Contains(keys[key]) ? 1 : 0;

    // The host's keyboard: presses or releases a key.
    public static void Press(string key, bool down)
    {
        if (down ? held.Add(key) : held.Remove(key))
        {
            foreach (var action in all.Where(a => a.enabled && a.keys.Contains(key)).ToArray())
            {
                (down ? action.performed : action.canceled)?.Invoke(new() { performed = down, canceled = !down });
            }
        }
    }

    public struct CallbackContext
    {
        public bool performed, canceled;
    }
}

public class PlayerInput : MonoBehaviour
{
}

public class PlayerInputManager : MonoBehaviour
{
    public GameObject playerPrefab;

    public void JoinPlayer()
    {
        var player = Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation);
        Engine.Send(gameObject, "OnPlayerJoined", player.transform.GetComponentInChildren<PlayerInput>());
    }
}
