/*
 * Serves as the base for tutorial sequences run by CustomSequenceManager. The manager registers
 * them, asks CanActivate on each event and calls Activate. A sequence disables its inputs while it
 * runs and ends itself through Deactive. Its steps run as a manually stepped IEnumerator rather
 * than a Unity coroutine.
 */
using System.Collections;
using UnityEngine;

public abstract class CustomSequence : MonoBehaviour
{
    public BasicInputReceiver[] buttonsToDisableWhenActivated;

    protected IEnumerator sequence;
    protected CustomSequenceManager mngr;

    public abstract string SequenceRequiredDone { get; }    // Done when this sequence should be shown

    public virtual string Id { get { return GetType().ToString(); } }
    public virtual string RequiredEventToActivate { get { return null; } }
    public virtual bool PersistsThroughSceneChanges { get { return true; } }  // override this if not needed
    public virtual bool NotifyOfTutorialEventsWhenInactive { get { return false; } }


    public virtual bool CanActivate(string eventName)
    {
        // Activation needs the prerequisite done (or no prerequisite), this sequence not yet done,
        // and either no required event or an exact match. The check uses mngr, so
        // ShouldBeRegistered must have run first.
        var cond = string.IsNullOrEmpty(SequenceRequiredDone) || mngr.IsCustomSequenceDone(SequenceRequiredDone);
        var cond2 = !mngr.IsCustomSequenceDone(Id);

        if (cond && cond2)
        {
            if (RequiredEventToActivate == null || RequiredEventToActivate == eventName)
            {
                return true;
            }
        }

        return false;
    }

    public virtual bool ShouldBeRegistered(CustomSequenceManager m)
    {
        // The manager is stored even when this returns false.
        mngr = m;
        if (m.IsCustomSequenceDone(Id))
            return false;

        return true;
    }

    public virtual void RefreshSequenceFromNewlyRegisteredSequence(CustomSequence seq)
    {
        buttonsToDisableWhenActivated = seq.buttonsToDisableWhenActivated;
        DisableButtons(true);
    }

    public virtual void CustomEventOccurredWhileActive(string e) { }
    public virtual void CustomEventOccurredWhileInactive(string e) { }

    public virtual void Activate(string eventName)
    {
        Singleton<CustomSequenceManager>.Instance.SequenceActiveting = true;
        // The object is detached to the root because DontDestroyOnLoad only applies to root
        // GameObjects.
        transform.parent = null;
        gameObject.SetActive(true);

        if (PersistsThroughSceneChanges)
        {
            DontDestroyOnLoad(gameObject);
        }

        DisableButtons(true);
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = true;
    }

    public virtual void Deactive()
    {
        Singleton<CustomSequenceManager>.Instance.SequenceActiveting = false;
        DisableButtons(false);
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;
        // The manager is notified before destruction; it then raises TutorialEventSequenceEnded,
        // which can start the next sequence.
        mngr.CustomSequenceDeactivated();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    protected void DisableButtons(bool val)
    {
        if (buttonsToDisableWhenActivated != null)
        {
            foreach (var b in buttonsToDisableWhenActivated)
            {
                if(b == null)
                    continue;
                b.InputEnabled = !val;
            }
        }
    }

    protected IEnumerator WaitFor(float t, IEnumerator co)
    {
        // Waits t seconds of real time, unaffected by Time.timeScale, then advances co by exactly
        // one step.
        var previous = Time.realtimeSinceStartup;

        while (t > 0)
        {
            t -= (Time.realtimeSinceStartup - previous);
            previous = Time.realtimeSinceStartup;
            yield return null;
        }

        co.MoveNext();
    }

    protected void StartCustomSequenceCoroutine(IEnumerator seq)
    {
        // Runs the sequence up to its first yield; each AdvanceActiveCustomSequenceCoroutine call
        // then runs it to the next yield.
        sequence = seq;
        sequence.MoveNext();
    }

    protected void AdvanceActiveCustomSequenceCoroutine()
    {
        sequence.MoveNext();
    }
}
