/*
 * Shows one of three child objects for a meter tick according to the requested state, switching
 * off the other two each time so no more than one is visible.
 */
using UnityEngine;

public class MeterTickController : MonoBehaviour
{
  public enum TickStateEnum
  {
    Filled,
    Pending,
    Empty,
    Unavailable
  }

  public GameObject FilledObject;
  public GameObject PendingObject;
  public GameObject EmptyObject;

  // Methods
  public void SetState(TickStateEnum state)
  {
    switch ( state )
    {
      case TickStateEnum.Filled:
        FilledObject.SetActive(true);
        PendingObject.SetActive(false);
        EmptyObject.SetActive(false);
        break;
      case TickStateEnum.Pending:
        FilledObject.SetActive(false);
        PendingObject.SetActive(true);
        EmptyObject.SetActive(false);
        break;
      case TickStateEnum.Empty:
        FilledObject.SetActive(false);
        PendingObject.SetActive(false);
        EmptyObject.SetActive(true);
        break;
      // Unavailable hides all three objects, and a value outside the enum changes nothing because
      // the switch has no default.
      case TickStateEnum.Unavailable:
        FilledObject.SetActive(false);
        PendingObject.SetActive(false);
        EmptyObject.SetActive(false);
        break;
    }
  }

}
