using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shares its name with Unity's SceneManager, so Unity's class is written fully qualified here.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public static SceneManager instance = null;
    public string previousScene;
    public string currentScene;
    
    public void Awake()
    {
        // Check if instance is not equal to null or not this (Double Singleton)
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Set instance to this
        instance = this;

        // Don't destroy on load, makes this object persist through new scenes
        DontDestroyOnLoad(this);

        // Falls back to the active scene only when no name was set beforehand.
        if (string.IsNullOrEmpty(currentScene))
        {
            currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
    }

    public void LoadScene(string scene)
    {
        // The old name is kept before switching, so previousScene names the scene being left.
        previousScene = currentScene;
        currentScene = scene;
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }
}
