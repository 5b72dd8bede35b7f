using UnityEngine;

/// <summary>
/// The menu and its buttons.
/// </summary>
public class UIButtons : MonoBehaviour
{
    public static UIButtons instance;

    [SerializeField] private GameObject menu;

    public GameObject Menu { get => menu; }

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void OpenMenu()
    {
        menu.SetActive(true);
    }

    /// <summary>
    /// The play button: hides the menu and loads a new game.
    /// </summary>
    public void Play()
    {
        menu.SetActive(false);
        GameManager.instance.LoadGame();
    }
}
