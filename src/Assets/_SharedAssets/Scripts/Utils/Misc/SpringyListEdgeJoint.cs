/*
 * While its object is active, this checks the list's movement distance each frame. With a stop
 * flag set, it snaps the Rigidbody onto that edge, stops it and turns itself off as soon as the
 * list crosses back inside. The dragger sets the top flag after a drag released before the start,
 * and the bottom flag after one released past listLength. With no flag set, it turns itself off
 * once the list lies between 0 and listLength.
 */
using UnityEngine;

public class SpringyListEdgeJoint : MonoBehaviour {
    public SpringyList SpringyList { get; set; }
    public SpringJoint SpringJoint { get; set; }
    public bool StopListAtTopEdge { get; set; }
    public bool StopListAtBottomEdge { get; set; }

    void Update() {
        if(SpringyList == null) { return; }
        if(StopListAtTopEdge) {
            // Positive distance means the list has crossed back over the start edge, so it is held
            // exactly there and not allowed to pass it.
            if(SpringyList.GetMovementDistance() > 0) {
                SpringyList.GetComponent<Rigidbody>().position = SpringyList.InitialPosition;
                SpringyList.GetComponent<Rigidbody>().velocity = Vector3.zero;
                gameObject.SetActive(false);
            }
        } else if(StopListAtBottomEdge) {
            if(SpringyList.GetMovementDistance() < SpringyList.listLength) {
                SpringyList.GetComponent<Rigidbody>().position = SpringyList.InitialPosition + SpringyList.movementAxis * SpringyList.listLength;
                SpringyList.GetComponent<Rigidbody>().velocity = Vector3.zero;
                gameObject.SetActive(false);
            }
        } else {
            if(SpringyList.GetMovementDistance() >= 0 && SpringyList.GetMovementDistance() <= SpringyList.listLength) {
                gameObject.SetActive(false);
            }
        }
    }
}
