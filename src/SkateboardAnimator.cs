/*
 * Wraps the Animator cached in Awake: Run jumps the Run state on layer 0 to a normalized time, and
 * the other two methods fire lane-change triggers.
 */
using UnityEngine;

public class SkateboardAnimator : MonoBehaviour
{
    private Animator skateboardAnimator;

    void Awake()
    {
        skateboardAnimator = GetComponent<Animator>();
    }

    public void Run(float time)
    {
        skateboardAnimator.Play("Run", 0, time);
    }

    public void MoveLeft()
    {
        skateboardAnimator.SetTrigger("MoveLeft");
    }

    public void MoveRight()
    {
        skateboardAnimator.SetTrigger("MoveRight");
    }
}
