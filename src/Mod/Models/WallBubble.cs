/*
 * Booster that rescues the player from out-of-screen deaths a limited number of times. Activate
 * puts its handler first in the before-death hooks and takes the save count from the primary
 * attribute. Each rescue grows the bubble, runs saverLogic's reach, grab and release steps, then
 * scales back. When saves run out it removes its hook and deactivates; otherwise following
 * resumes.
 */
using UnityEngine;
using System.Collections;

public class WallBubble : FollowPlayerBooster {

    public SaverLogic saverLogic;
    public AudioClip wallBubbleActivationAudio;
    public float scaleOnRescue = 2f;
    public float scaleBackToNormalTime = 2f;

    protected int currentSaveCount = 2;
    protected float originalScale = 1f;

    public override void Activate()
    {
        base.Activate();
        // Inserting at index 0 places this handler ahead of any appended with Add.
        player.CustomBeforeDeathSequence.Insert(0, PlayerAboutToDie);
        // The cast truncates, so 2.9 gives two saves.
        currentSaveCount = (int)currentPrimaryAttribute;
        originalScale = transform.localScale.x;
    }

    protected bool PlayerAboutToDie(PlayerCharacter cha, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if (reason != BattleEntity.DamageSourceType.OutOfScreen)
        {
            return false;
        }

        UtilityFunctions.OptionalPlayAudio(wallBubbleActivationAudio);

        if (saverLogic.CurrentState != SaverLogic.RescueState.OnRescue)
        {
            StartCoroutine(PlayerRescueSequence(cha));
        }

        // Claims the death even when a rescue is already under way; only completed sequences use
        // up a save.
        return true;
    }

    protected IEnumerator PlayerRescueSequence(PlayerCharacter cha)
    {
        // Following is off for the whole rescue.
        follower.Disabled = true;

        StartCoroutine(UtilityFunctions.ScaleTo(transform, transform.localScale, new Vector3(scaleOnRescue, scaleOnRescue, scaleOnRescue), 100f));
        yield return StartCoroutine(saverLogic.GoToRescue(player));
        yield return StartCoroutine(saverLogic.RescuePlayer());
        yield return StartCoroutine(saverLogic.LetGoOfPlayer());

        StartCoroutine(UtilityFunctions.ScaleTo(transform, transform.localScale, new Vector3(originalScale, originalScale, originalScale), 1f / scaleBackToNormalTime));

        currentSaveCount--;
        // A count that started at zero still allows this one rescue before the hook is removed.
        if (currentSaveCount <= 0)
        {
            SceneSingletonRequireExisting<IngameController>.Instance.Player.CustomBeforeDeathSequence.Remove(PlayerAboutToDie);
            StartCoroutine(Destruct());
        }
        else
        {
            follower.Disabled = false;
        }
    }

    protected IEnumerator Destruct()
    {
        Deactivate();
        yield break;
    }


}
