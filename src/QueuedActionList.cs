/*
 * Runs queued actions one at a time. Each action receives NextAction as its done-callback, and the
 * next queued action starts only when that callback is called, so an action that never calls it
 * stalls the queue.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class QueuedActionList
{
    #region Private Members

    private bool actionInProgress;
    private List<Action> actionList = new List<Action>();

    #endregion Private Members

    #region Class Methods

    public QueuedActionList()
    {
    }

    public void QueueAction(Action< Action > action)
    {
        Action act = 
            () =>
            {
                action(NextAction);
            };

        if (!actionInProgress)
        {
            actionInProgress = true;
            act();
        }
        else
        {
            actionList.Add(act);
        }
    }

    public void NextAction()
    {
        if (actionList.Count > 0)
        {
            Action act = actionList[0];
            actionList.Remove(act);
            act();
        }
        else
        {
            // Clearing the flag lets the next QueueAction call run at once.
            actionInProgress = false;
        }
    }

    #endregion Class Methods
}
