/*
 * Each frame, when _instant is set, moves to the target's position and optionally turns toward it;
 * with _instant off, Update does nothing.
 */
using UnityEngine;
 
namespace BranoTia.Utility
{
  public class TrackTarget : MonoBehaviour
  {
      [SerializeField]
      private Transform _target;
      
      private void Update()
      {
        if(_instant) 
        {
          transform.position = _target.position;
          
          if(_faceTarget)
            transform.LookAt(_target);
        }
      }

      [SerializeField]
      private bool _faceTarget = true;

      [SerializeField]
      private bool _instant = true;
  }
}
