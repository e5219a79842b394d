/*
 * Plays the jump sound through the animated object's sound manager each time the animator enters
 * this state.
 */
using UnityEngine;

public class JumpSound : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<PlayerSoundManager>().Play("Jump", false, 0);
        Debug.Log("Jump");
    }
}
