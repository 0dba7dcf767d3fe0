using UnityEngine;

/// <summary>
/// Sits in a guide group: on a first run, reaching it stops the runner for the shown swipe.
/// </summary>
public class GuideTrigger : MonoBehaviour
{
    public DragDirectionEnum Direction;
    // The guide counts as seen once the last guide's swipe is made.
    public bool IsLastGuide;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !StorageData.HaveGuideBefore)
        {
            Singleton<GameUIManager>.Instance.IsLastGuide = IsLastGuide;
            Singleton<PlayerController>.Instance.SetGuideDirection(Direction);
            Singleton<GameUIManager>.Instance.ShowDirectionGuide(Direction);
        }
    }
}
