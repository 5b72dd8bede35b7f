using UnityEngine;

public class DeathKnock : MonoBehaviour
{
    [SerializeField]
    private float duration = 0.5f;
    [SerializeField]
    private AnimationCurve curve;

    private float timer = 0f;

    /// <summary>
    /// Moves the timer from 0 to 1 over duration seconds, then pins it at 1 and disables itself so
    /// the last curve value stays.
    /// </summary>
    private void Update() {
        timer += Time.deltaTime / duration;
        if(timer >= 1f) {
            timer = 1f;
            enabled = false;
        }
        // Sets the root's z angle from the curve; x and y are kept.
        transform.root.eulerAngles = new Vector3(transform.root.eulerAngles.x, transform.root.eulerAngles.y, curve.Evaluate(timer));
    }
}
