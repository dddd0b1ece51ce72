/*
 * On each IK pass, aims the animator's look-at 100 units along ReferenceAxis's local forward,
 * using the serialized body, head and eye weights.
 */
using UnityEngine;

public class IKController : MonoBehaviour
{
    [SerializeField]
    private Animator PlayerContorller;
    [SerializeField]
    private Transform ReferenceAxis;
    [SerializeField]
    private float bodyweight;
    [SerializeField]
    private float headweight;
    [SerializeField]
    private float eyeweight;
    [SerializeField]
    private Vector3 righthand;
    private void OnAnimatorIK(int layerIndex)
    {
            // TransformPoint makes the target follow the axis's position, rotation and scale.
            PlayerContorller.SetLookAtPosition(ReferenceAxis.TransformPoint(Vector3.forward * 100));
            PlayerContorller.SetLookAtWeight(1.5f, bodyweight, headweight, eyeweight);
    }
}
