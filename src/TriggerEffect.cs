using UnityEngine;

/// <summary>
/// An effect that EffectSpawner places and plays.
/// </summary>
public class TriggerEffect : MonoBehaviour
{
    [SerializeField] private ParticleSystem particles;

    public void Play()
    {
        particles.Play();
    }
}
