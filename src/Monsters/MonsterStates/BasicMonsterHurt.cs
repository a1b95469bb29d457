using UnityEngine;

public class BasicMonsterHurt : StateMachineBehaviour
{
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A dynamic body lets knockback move the monster; the box collider stays off until the
        // hurt state exits.
        animator.GetComponentInParent<Rigidbody2D>().isKinematic = false;
        animator.GetComponentInParent<BoxCollider2D>().enabled = false;
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<BoxCollider2D>().enabled = true;
    }
}
