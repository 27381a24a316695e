/*
 * Carries a player character through a rescue in three coroutines run in order. GoToRescue claims
 * and picks up the player, RescuePlayer flies back toward the player target, and LetGoOfPlayer
 * releases everything. The claimed player, its reservation flag and its saved parent are kept
 * between these calls, so LetGoOfPlayer has to follow GoToRescue on the same saver.
 */
using System.Collections;
using UnityEngine;

public class SaverLogic : MonoBehaviour
{
    public enum RescueState
    {
        Idle,
        OnRescue
    }

    public AudioClip onSaveAudio;
    public AnimationClip onSaveAnimation;
    public Transform playerPosition;

    public float toRescueTime = 0.3f;
    public float bringBackTime = 2.0f;
    public Vector3 rescuePositionOffset = new Vector3(0, 8, 0);

    protected Transform oldParent;
    protected PlayerCharacter playerToRescue;

    public bool DelayRescue { get; set; }
    public RescueState CurrentState { get; protected set; }

    void Awake()
    {
        CurrentState = RescueState.Idle;
    }

    public virtual IEnumerator GoToRescue(PlayerCharacter player)
    {
        playerToRescue = player;
        // The reservation flag lets only one saver carry a player at a time, and any other saver
        // waits here until LetGoOfPlayer clears it.
        while (playerToRescue.IsPlayerCharacterReservedForCarrying)
        {
            // Wait!
            yield return null;
        }

        // Reserve the Player for us
        playerToRescue.IsPlayerCharacterReservedForCarrying = true;

        playerToRescue.ForceUnmount();

        CurrentState = RescueState.OnRescue;

        UtilityFunctions.OptionalPlayAudio(onSaveAudio, false, 1.0f);

        // Invincibility is switched on before the move and stays on until LetGoOfPlayer, including
        // while DelayRescue holds the saver in place.
        playerToRescue.Invincible = true;
        while (DelayRescue)
        {
            yield return null;
        }
        // Passes 1/toRescueTime as the rate, which is about 3.33 for the default of 0.3.
        yield return StartCoroutine(UtilityFunctions.MoveToPosition(transform, transform.position, playerToRescue.transform, 1.0f / toRescueTime, Vector3.zero));
        playerToRescue.MakeCharacterCarried(true);

        if (onSaveAnimation != null)
        {
            playerToRescue.AnimationTarget.Play(onSaveAnimation.name);
        }

        // Parents the player under playerPosition at zero local offset, so it moves with the
        // saver.
        MakeSaverParent(playerToRescue);
    }

    public virtual IEnumerator RescuePlayer()
    {
        // Only the x and y of rescuePositionOffset are passed on.
        yield return StartCoroutine(UtilityFunctions.MoveToPositionIgnoringZ(transform, transform.position, SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.targetTransform, 1.0f / bringBackTime, (Vector2)rescuePositionOffset));
    }

    public virtual IEnumerator LetGoOfPlayer()
    {
        // Does nothing if no rescue was started or the player has already been released.
        if (playerToRescue == null)
        {
            yield break;
        }
        RestorePlayerParent(playerToRescue);
        playerToRescue.IsPlayerCharacterReservedForCarrying = false;
        playerToRescue.MakeCharacterCarried(false);
        playerToRescue.Invincible = false;

        // Gap filling is switched on and then straight off again within the same call.
        SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.ActivateFillGaps();
        SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.DeactivateFillGaps();

        CurrentState = RescueState.Idle;
        playerToRescue = null;
    }

    protected void MakeSaverParent(PlayerCharacter cha)
    {
        oldParent = cha.transform.parent;
        cha.transform.parent = playerPosition;
        cha.transform.localPosition = Vector3.zero;
    }

    protected void RestorePlayerParent(PlayerCharacter cha)
    {
        // Puts back the parent saved by MakeSaverParent.
        cha.transform.parent = oldParent;
    }
}
