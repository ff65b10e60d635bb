/*
 * Plays a delayed score animation on a tile. AddAnimator must run first to create the animator
 * child under VisualContent. PlayScoring then waits DelayOnAnimationStart seconds and fires the
 * trigger for either team.
 */
using System.Collections;
using UnityEngine;

public class TileViewScoreAnim : MonoBehaviour
{
    public float DelayOnAnimationStart = 0.5f;

    public Transform VisualContent;

    private Animator anim;

    public void AddAnimator(GameObject animatorPrefab)
    {
        GameObject animator = Instantiate(animatorPrefab, VisualContent.position, VisualContent.rotation, VisualContent);
        anim = animator.GetComponent<Animator>();
    }

    public void PlayScoring(bool isMyTeam)
    {
        // Each call starts its own coroutine, so repeated calls overlap rather than replace each
        // other.
        StartCoroutine(PlayAnimationRoutine(isMyTeam));
    }
    
    private IEnumerator PlayAnimationRoutine(bool isMyTeam)
    {
        yield return new WaitForSeconds(DelayOnAnimationStart);

        if (isMyTeam)
        {
            anim.SetTrigger("OnScoringMyTeam");
        }
        else
        {
            anim.SetTrigger("OnScoringOppTeam");
        }
    }
}
