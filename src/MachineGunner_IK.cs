/*
 * Pins the gunner's hands to the gun handles and turns its head toward the player during the
 * animator's IK pass. Unity calls OnAnimatorIK only when IK Pass is enabled on an animator layer.
 * The player transform is cached at Start, so the player object must exist by then.
 */
using UnityEngine;

public class MachineGunner_IK : MonoBehaviour
{
	public Animator animator;

    public Transform handleL;
    public Transform handleR;

    GameManager gm;
    Transform playerTransform;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        playerTransform = gm.playerManager.playerObject.transform;
    }

    void OnAnimatorIK()
    {
		if(animator) {
			// Weights of 1 let the IK targets fully replace the animated hand positions and head
			// direction.
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
			animator.SetLookAtWeight(1);
			animator.SetLookAtPosition(playerTransform.position);
			animator.SetIKPosition(AvatarIKGoal.RightHand,handleR.position);
			animator.SetIKRotation(AvatarIKGoal.RightHand,handleR.rotation);
			
			animator.SetIKPosition(AvatarIKGoal.LeftHand,handleL.position);
			animator.SetIKRotation(AvatarIKGoal.LeftHand, handleL.rotation);
		}        
    }
}
