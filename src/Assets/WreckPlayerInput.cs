/*
 * Gives the Wreck player a Move action on the four arrow keys, in the up, down, left, right order,
 * and an Attack action on enter. Using different keys from the Fix player lets both players share
 * one keyboard.
 */
using UnityEngine.InputSystem;

public class WreckPlayerInput
{
    public WreckPlayerActions WreckPlayer = new WreckPlayerActions();

    public class WreckPlayerActions
    {
        public InputAction Move = new InputAction("upArrow", "downArrow", "leftArrow", "rightArrow");
        public InputAction Attack = new InputAction("enter");

        public void Enable()
        {
            Move.Enable();
            Attack.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Attack.Disable();
        }
    }
}
