/*
 * Each frame, places this object at a fixed offset from a followed object and restores the
 * rotation it had at Awake; passing null to SetFollowObject stops the following.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
    public Vector3 myOffset;
    private GameObject followObject;
    private Transform followObjectTransform;
    private Quaternion myRotation;
    private Transform myTransform;
    void Awake() {
        myTransform = transform;
        myRotation = myTransform.rotation;
        followObject = null;
    }
    void LateUpdate() {
        if (followObject != null) {
            // Runs in LateUpdate, so the target has already moved this frame.
            myTransform.position = followObjectTransform.position + myOffset;
            myTransform.rotation = myRotation;
        }
    }
    public Transform GetTransform() {
        return myTransform;
    }
    public void SetFollowObject(GameObject follow) {
        followObject = follow;
        if (followObject != null) {
            followObjectTransform = followObject.transform;
        }
    }
}
