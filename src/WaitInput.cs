/*
 * Coroutine that waits up to time seconds and ends early on a touch or left click; a time of 0 or
 * less waits for input alone.
 */
using UnityEngine;
using System.Collections;

public class WaitInput : MonoBehaviour
{
    // time 秒 Inputがなかったら次
    public IEnumerator WaitInputTouch(float time)
    {
        if (time > 0)
        {
            while (time > 0)
            {
                // Each frame counts at most Data.Min_deltaTime, so one long frame cannot use up
                // the wait.
                time -= Mathf.Min(Data.Min_deltaTime, Time.deltaTime);
                yield return null;
                if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                {
                    break;
                }
            }
        }
        else
        {
            while (true)
            {
                yield return null;
                if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                {
                    break;
                }
            }
        }
    }
}
