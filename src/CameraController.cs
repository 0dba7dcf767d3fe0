/*
 * Keeps the camera rig behind the player during a run and tweens or snaps it to fixed start poses
 * otherwise. Awake seeds the follow position from StartRunPosition, so the first running frame
 * continues from the pose MoveToStartRunPosition tweens to. LateUpdate runs after the player has
 * moved each frame. There, z tracks the player exactly, x and y ease toward targets, and the field
 * of view widens with speed.
 */
using DG.Tweening;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public PlayerController Player;
    public Camera FollowCamera;
    public float FollowLength;
    public float FollowHeight;
    public Vector3 StartPosition;
    public Vector3 StartRoation;
    public Vector3 StartRunPosition;
    public Vector3 StartRunRoation;

    private Vector3 followCameraPos;

    void Awake()
    {
        followCameraPos = StartRunPosition;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Singleton<GameController>.Instance.IsGameRunning)
        {
            followCameraPos.z = Player.transform.position.z - FollowLength;
            if (Mathf.Abs(transform.localPosition.x - Player.transform.localPosition.x) > 0.01f)
            {
                // Eases toward half the player's x, so the camera swings only half as far
                // sideways. A factor of deltaTime*5 closes about 8% of the gap per frame at 60
                // fps.
                followCameraPos.x = Mathf.Lerp(followCameraPos.x, Player.transform.position.x / 2, Time.deltaTime * 5);
            }
            // && binds tighter than ||, so on a skateboard the height always eases, even in the
            // air. Otherwise it eases only when the player is grounded and the height is off by
            // more than 0.01.
            if (Player.IsGrounded && Mathf.Abs(Player.transform.localPosition.y + FollowHeight - transform.localPosition.y) > 0.01f || Player.IsSkateboard)
            {
                followCameraPos.y = Mathf.Lerp(followCameraPos.y, Player.transform.position.y + FollowHeight, Time.deltaTime * 5);
            }
            this.transform.position = followCameraPos;
            // The field of view is 25 at base speed and gains 5 degrees for each extra multiple of
            // Speed; CurrentSpeed = 1.5 × Speed gives 27.5.
            FollowCamera.fieldOfView = 25 + (Player.CurrentSpeed / Player.Speed - 1) * 5;
        }
    }

    /// <summary>
    /// 移动到起始跑步的位置
    /// </summary>
    public void MoveToStartRunPosition()
    {
        transform.DOMove(StartRunPosition, 1).SetDelay(0.3f);
        transform.DORotate(StartRunRoation, 1).SetDelay(0.3f);
    }

    /// <summary>
    /// 移动到起始位置
    /// </summary>
    public void MoveStartPosition()
    {
        transform.position = StartPosition;
        transform.rotation = Quaternion.Euler(StartRoation);
    }

    /// <summary>
    /// 抖动摄像机
    /// </summary>
    public void ShakeCamera()
    {
        // Killing the running shake and recentring first keeps overlapping shakes from stacking
        // offsets and leaving the camera displaced.
        FollowCamera.DOKill();
        FollowCamera.transform.localPosition = Vector3.zero;
        FollowCamera.DOShakePosition(0.2f, 0.4f, 30, 90);
    }
}
