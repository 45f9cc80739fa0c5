/*
 * Player-tagged colliders entering a start trigger ask GameManager to try the trap hint; other
 * triggers hide it.
 */
using UnityEngine;

public class TrapTrigger : MonoBehaviour
{
  public bool isStart = true;

  void OnTriggerEnter(Collider other)
  {
    if (other.IsTagOf("Player"))
    {
      if (isStart)
      {
        SceneSingleton<GameManager>.Instance.TryShowTrapHint();
      }
      else
      {
        SceneSingleton<UIManager>.Instance.uiMain.HideTrapHint();
      }
    }
  }
}
