/*
 * Lists the stages of a continuous gesture: None, Started, Updated and Ended.
 */
using UnityEngine;

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}
