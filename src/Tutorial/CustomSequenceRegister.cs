/*
 * Registers the inspector-assigned sequences with CustomSequenceManager on Awake and unregisters
 * them on OnDestroy, tying them to this object's lifetime.
 */
using UnityEngine;

public class CustomSequenceRegister : MonoBehaviour
{
    public CustomSequence[] sequences;

    void Awake()
    {
        Singleton<CustomSequenceManager>.Instance.RegisterCustomSequences(sequences);
    }

    void OnDestroy()
    {
        Singleton<CustomSequenceManager>.Instance.UnRegisterCustomSequences(sequences);
    }
}
