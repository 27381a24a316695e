/*
 * Lets input receivers be registered with and unregistered from a handler.
 */
using UnityEngine;

public interface IInputReceiverHandler
{
    void RegisterIInputReceiver(IInputReceiver ir);

    void UnregisterIInputReceiver(IInputReceiver ir);
}
