/*
 * Animator state behaviour for the menu intro: any held key fires the "Stop" trigger, and leaving
 * the state shows the main page through MainMenuController.
 */
using UnityEngine;

public class MainMenuIntroAnim : StateMachineBehaviour {

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		if(Input.anyKey)
			animator.SetTrigger("Stop");  
    }

    public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        (FindObjectOfType(typeof(MainMenuController)) as MainMenuController).ShowMainPage(true);
    }
}
