/*
 * Gives the Fix player a Move action on W, S, A and D, in the up, down, left, right order that
 * ReadValue expects, and a Fix action on space; Enable and Disable switch both at once.
 */
using UnityEngine.InputSystem;

public class FixPlayerInput
{
    public FixPlayerActions FixPlayer = new FixPlayerActions();

    public class FixPlayerActions
    {
        public InputAction Move = new InputAction("w", "s", "a", "d");
        public InputAction Fix = new InputAction("space");

        public void Enable()
        {
            Move.Enable();
            Fix.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Fix.Disable();
        }
    }
}
