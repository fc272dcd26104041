/*
 * One swipe step in a magazine reload. Entering shows a swipe hint at the step's angle. A press
 * starts a swipe, and the drag is judged once it is long enough. A swipe in the right direction
 * plays the step's animation. When that ends, the owning magazine state is asked to queue the next
 * step. A swipe in the wrong direction needs a new press.
 */
using UnityEngine;

/// <summary>
/// The FSM state for defining swiping logic. This logic can be reused
/// by any Reloading_PlayerGun_State derived component
/// </summary>
public class Reloading_Swipe_State : PlayerGun_Base_State
{
    private enum SwipeResult
    {
        Pending,
        Success,
        Failed
    }

    private Reloading_Magazine_State magazineState;
    private GunReloadSwipeSchema swipeSchema;
    private Vector2 swipeStart;
    private SwipeResult swipeResult;
    private Vector2 targetVector;

    /// <summary>
    /// These two are static and shared by every swipe state. Init loads them only while they are
    /// zero, so a configured zero is read again on each Init.
    /// </summary>
    private static float swipeScreenPercentage;
    private static float swipeRangeOfError;
    private float swipeDistanceCheck;

    public Reloading_Swipe_State(PlayerGun pg, Reloading_Magazine_State magazineState, GunReloadSwipeSchema swipeSchema) : base(pg)
    {
        this.swipeSchema = swipeSchema;
        this.magazineState = magazineState;
    }

    #region DesignerVariables
    public override void Init(FSM fsm)
    {
        if (swipeScreenPercentage == 0)
        { 
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "ScreenSwipePercentage", out swipeScreenPercentage, 0f, true);
        }

        if (swipeRangeOfError == 0)
        { 
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "SwipeRangeOfError", out swipeRangeOfError, 0f, true);
        }

        // The minimum length is a share of screen width. For example, 0.2 on a 1000-pixel screen
        // gives 200 pixels.
        swipeDistanceCheck = Screen.width * swipeScreenPercentage;
        // Vector2.right is turned by swipeAngle degrees about z. For example, 90 gives straight
        // up.
        targetVector = Quaternion.Euler(0, 0, swipeSchema.swipeAngle) * Vector2.right;
    }
    #endregion

    public override void OnEnter(FSM fsm, int prevState)
    {
        playerGun.ShowSwipe(true, swipeSchema.swipeAngle);
        // Starting at Failed means a finger held down from before entry is ignored until a fresh
        // press.
        swipeResult = SwipeResult.Failed;
    }

    public override void OnExit(FSM fsm, int nextState)
    {
        playerGun.ShowSwipe(false);
    }

    public override void OnUpdate(FSM fsm)
    {
        // After a success, input is ignored until the completion animation finishes.
        if (swipeResult == SwipeResult.Success)
        {
            if (playerGun.AnimPlayer().IsDone())
            {
                magazineState.QueueNextSwipeState();
            }
        }
        else
        {
            UpdateSwipe();
        }
    }

    public void UpdateSwipe()
    {
        // Any new press restarts the swipe from the new touch point.
        if (InputManager.Instance.GetFingerDown())
        {
            beginSwipe();
        }
        else if (InputManager.Instance.GetFinger() && swipeResult == SwipeResult.Pending)
        {
            checkSwipe();
        }
    }

    public void beginSwipe()
    {
        swipeResult = SwipeResult.Pending;
        swipeStart = InputManager.Instance.GetFingerInfo().CursorPosition;
    }

    public void checkSwipe()
    {
        Vector2 currVec = InputManager.Instance.GetFingerInfo().CursorPosition;
        Vector2 swipeVec = new Vector2(currVec.x, currVec.y) - swipeStart;
        float angleFromTarget = Vector2.Angle(swipeVec, targetVector);
        float swipeDistance = swipeVec.magnitude;
        // Shorter drags stay Pending, so the swipe can still reach the length later in the same
        // drag.
        if (swipeDistance >= swipeDistanceCheck)
        {
            // Vector2.Angle is unsigned. For example, a range of 30 accepts swipes up to 30
            // degrees either side of the target.
            if (angleFromTarget < swipeRangeOfError)
            {
                playerGun.ShowSwipe(false);
                swipeResult = SwipeResult.Success;
                playerGun.AnimPlayer().PlayAnim(swipeSchema.onCompleteAnimation);
            }
            else
            {
                swipeResult = SwipeResult.Failed;
            }
        }
    }
}
