using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CutsceneController : MonoBehaviour
{
    /// <summary>
    /// Intro or outro.
    /// </summary>
    public bool Intro;
    public Animator DoorAnimator;

    /// <summary>
    /// Setting true plays the cutscene; it turns false by itself when the cutscene has played.
    /// </summary>
    [HideInInspector]
    public bool Run
    {
        get { return run; }
        set
        {
            run = value;
            if (value)
                StartCoroutine(Play(Intro ? "Intro" : "Outro"));
        }
    }

    private bool run;

    IEnumerator Play(string State)
    {
        Animator animator = GetComponent<Animator>();
        animator.SetTrigger(State);

        // The animator enters the state on its next update.
        yield return null;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(State))
            yield return null;

        run = false;
    }
}
