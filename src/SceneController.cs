using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton that starts the run over when a hazard kills the player.
/// </summary>
public class SceneController : MonoBehaviour
{
    public static SceneController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Reloads the active scene, so hazards, clock and player start again.
    /// </summary>
    public void handleOnDeathLogic()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
