using UnityEngine;

/// <summary>
/// Hooks are empty; damage comes from BasicMonster.Attack, which checks for a state named
/// BasicMonsterAttack.
/// </summary>
public class BasicMonsterAttack : StateMachineBehaviour
{
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

}
