/*
 * Once at Start, sets the particle system's 3D start rotation from baseRotation, converted from
 * degrees to radians, and subtracts this object's yaw from the Z part so the effect follows its
 * facing.
 */
using UnityEngine;

public class EffectDirectionAdjuster : MonoBehaviour
{
   [SerializeField]
   private ParticleSystem sys;
   [SerializeField]
   private Vector3 baseRotation = Vector3.zero;

   private void OnValidate() {
    
   }

   private void Start() {
        var main = sys.main;
        main.startRotation3D = true;
        main.startRotationX = baseRotation.x * Mathf.Deg2Rad;
        main.startRotationY = baseRotation.y * Mathf.Deg2Rad;
        main.startRotationZ = (baseRotation.z - transform.rotation.eulerAngles.y) * Mathf.Deg2Rad;
   }
}
