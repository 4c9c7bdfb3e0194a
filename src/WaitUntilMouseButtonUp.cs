using UnityEngine;

/// <summary>
/// This resumes the coroutine one frame after the left mouse button is released. hold never resets
/// to true, so each instance serves one wait only.
/// </summary>
public class WaitUntilMouseButtonUp : CustomYieldInstruction
{
    // private variable to "remember" whether we are still holding the button down
    // initialized with true to first always enter the "holding" state
    private bool hold = true;

    public override bool keepWaiting
    {
        get
        {
            // as long as we still holding return true to keep waiting
            // if we reach here we already waited one frame
            // see the note below
            if (hold && Input.GetMouseButtonUp(0))
            {
                // if we reach this then we released the key this frame 
                // so we don't have to wait any longer
                hold = false;
                // So in the next frame "keepWaiting" will return false to tell the coroutine it can continue
                // and in that frame we will not get to here but instead directly reach "return hold;"
                return true;
            }

            // otherwise keep returning whether we are still holding the button down 
            return hold;
        }
    }
}
