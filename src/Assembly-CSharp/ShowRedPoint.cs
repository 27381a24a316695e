/*
 * Activates every object in objectsNeedShow on Start and deactivates them whenever triggerButton
 * is clicked. The click subscription is removed on destroy. Without a trigger button, the objects
 * simply stay visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowRedPoint : MonoBehaviour
{
    public BasicUIButton triggerButton;
    public List<GameObject> objectsNeedShow = new List<GameObject>();
	void Start () {
        if(triggerButton != null)
        {
            triggerButton.InputReceiverClickedListeners += hideRedPoint;
        }

        if(objectsNeedShow.Count > 0)
        {
            foreach( var obj in objectsNeedShow)
            {
                obj.SetActive(true);
            }
        }
	}
    void hideRedPoint(BasicInputReceiver buttonClicked)
    {
        if(objectsNeedShow.Count > 0)
        {
            foreach( var obj in objectsNeedShow)
            {
                obj.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if(triggerButton != null)
        {
            triggerButton.InputReceiverClickedListeners -= hideRedPoint;
        }
    }
}
