/*
 * Reports player death to GameManager when a Player-tagged collider enters.
 */
using UnityEngine;

public class SushiTrigger : MonoBehaviour
{
  void OnTriggerEnter(Collider other)
  {
    if (other.IsTagOf("Player"))
    {
      SceneSingleton<GameManager>.Instance.TriggerDead();
    }
  }
}
