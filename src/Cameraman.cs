using UnityEngine;

/// <summary>
/// The camera rig: its pivot's yaw turns the players' stick input, and it plays the switch sound.
/// </summary>
public class Cameraman : MonoBehaviour
{
    public static Cameraman instance;

    [SerializeField] private Transform pivot;
    [SerializeField] private AudioSource switchSound;

    /// <summary>
    /// Yaw of the camera pivot in degrees.
    /// </summary>
    public float PivotRotation { get => pivot.eulerAngles.y; }

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void PlaySwitchSound()
    {
        switchSound.Play();
    }
}
