using UnityEngine;

/// <summary>
/// Connects with SpringyList for a list object to drag.
/// </summary>
public class SpringyListDragger : MonoBehaviour {
    public SpringyListEdgeJoint EdgeJoint { get; set; }
    public SpringyList SpringyList { get; set; }
    public SpringJoint Joint { get; set; }

    private bool listDraggedPastTopEdge;
    private bool listDraggedPastBottomEdge;

    void Update() {
        if(EdgeJoint != null) {
            float distancePastEdge = 0;
            if(SpringyList.GetMovementDistance() < 0) {
                EdgeJoint.gameObject.SetActive(true);
                EdgeJoint.SpringJoint.connectedAnchor = Vector3.zero;
                distancePastEdge = SpringyList.GetMovementDistance();
                listDraggedPastTopEdge = true;
            } else if(SpringyList.GetMovementDistance() > SpringyList.listLength) {
                EdgeJoint.gameObject.SetActive(true);
                EdgeJoint.SpringJoint.connectedAnchor = -SpringyList.listLength * SpringyList.movementAxis;
                distancePastEdge = SpringyList.GetMovementDistance() - SpringyList.listLength;
                listDraggedPastBottomEdge = true;
            } else {
                listDraggedPastTopEdge = listDraggedPastBottomEdge = false;
            }

            EdgeJoint.SpringJoint.spring =
                Mathf.Clamp(SpringyList.edgeJointMinStrength + Mathf.Abs(distancePastEdge) * SpringyList.edgeJointDistanceCoeff,
                        SpringyList.edgeJointMinStrength, SpringyList.edgeJointMaxStrength);
        }
    }

    /// <summary>
    /// Connect the dragger to the joint and move it to the specified world position.
    /// </summary>
    /// <param name="worldPosition">Position in world space to move the dragger joint to.</param>
    public void Connect(Vector3 worldPosition) {
        CancelInvoke("DisconnectJoint");
        if(Joint.connectedBody == null) {
            Move(worldPosition);
            Joint.connectedBody = SpringyList.GetComponent<Rigidbody>();
        }
        listDraggedPastTopEdge = listDraggedPastBottomEdge = false;
        if(EdgeJoint != null) {
            EdgeJoint.StopListAtBottomEdge = EdgeJoint.StopListAtTopEdge = false;
        }
    }

    /// <summary>
    /// Move the dragger joint to the specified world position.
    /// </summary>
    /// <param name="position">Position in world space to move the dragger joint to.</param>
    public void Move(Vector3 position) {
        transform.position = ProjectPositionToMovementAxis(position);
    }

    /// <summary>
    /// Attempt to disconnect this dragger from the joint.
    /// </summary>
    public void Disconnect() {
        if(!IsInvoking("DisconnectJoint")) {
            Invoke("DisconnectJoint", 0.01f);
        }
    }

    protected Vector3 ProjectPositionToMovementAxis(Vector3 pos) {
        float time = Vector3.Dot(pos - SpringyList.InitialPosition, SpringyList.movementAxis);
        return SpringyList.InitialPosition + time * SpringyList.movementAxis;
    }

    private void DisconnectJoint() {
        Joint.connectedBody = null;

        if(listDraggedPastTopEdge) {
            EdgeJoint.StopListAtTopEdge = true;
        } else if(listDraggedPastBottomEdge) {
            EdgeJoint.StopListAtBottomEdge = true;
        }
    }
}
