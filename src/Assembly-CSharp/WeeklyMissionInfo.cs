/*
 * Presents one weekly mission. Setup writes its description and shows the timer only for the
 * manager's last mission, and SetCompleted swaps the description for a completed marker. Show and
 * Hide play the appear and disappear clips and wait for them to finish, returning at once when a
 * clip or the Animation is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeeklyMissionInfo : MonoBehaviour
{
    public ScalableText missionDescription;
    public Animation animationTarget;
    public AnimationClip appear;
    public AnimationClip disappear;
    public GameObject completedNode;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject centerArrow;
    public GameObject missionTimer;

    public void Setup(Mission m)
    {
        missionDescription.Text = m.Description;

        missionTimer.SetActive(m.Manager.IsMissionLast(m));
    }

    public void SetCompleted(bool val)
    {
        missionDescription.gameObject.SetActive(!val);
        completedNode.SetActive(val);
    }

    public IEnumerator Show()
    {
        if(animationTarget == null || appear == null)
        {
            yield break;
        }

        animationTarget.Play(appear.name);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(animationTarget, appear.name));
        // After the appear animation, the description's text mesh is rebuilt, but only if the
        // description object is itself active.
        if(missionDescription.gameObject.activeSelf)
        {
            missionDescription.ForceTextMeshUpdate();
        }
    }

    public IEnumerator Hide()
    {
        if(animationTarget == null || disappear == null)
        {
            yield break;
        }

        animationTarget.Play(disappear.name);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(animationTarget, disappear.name));
    }
}
