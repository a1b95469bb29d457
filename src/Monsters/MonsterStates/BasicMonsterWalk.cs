/*
 * An animator state behaviour that steers the parent monster straight at its BasicMonster target
 * while the walk state runs. On entry it caches speed, target and body, and makes the body
 * dynamic. On each update it sets the velocity and faces along it. On exit it stops the body,
 * makes it kinematic again and clears the walk flag.
 */
using UnityEngine;

public class BasicMonsterWalk : StateMachineBehaviour
{
    private float speed;
    private Transform target;
    private Vector2 velocity;
    private Rigidbody2D monsterRigidbody;
    private BasicMonster monsterInfo;


    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        monsterInfo = animator.GetComponentInParent<BasicMonster>();
        speed = monsterInfo.speed;

        target = monsterInfo.target;
        monsterRigidbody = monsterInfo.GetComponent<Rigidbody2D>();
        monsterRigidbody.freezeRotation = false;
        monsterRigidbody.isKinematic = false;

    }
    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        velocity = (target.position - animator.transform.parent.position).normalized * speed;
        monsterRigidbody.velocity = velocity;
        // Example: a velocity of (0, 2) gives an angle of 90 degrees, so the parent's right axis
        // points up, toward the target.
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        animator.transform.parent.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        monsterRigidbody.velocity = Vector2.zero;
        monsterRigidbody.freezeRotation = true;
        monsterRigidbody.isKinematic = true;
        animator.SetBool("walk", false);

    }

}
