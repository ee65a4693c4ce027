using UnityEngine;

/// <summary>
/// This class is created for load level
/// </summary>
public class LevelLoader : MonoBehaviour 
{

    /// <summary>
    /// Overloads let UI events load a scene by name or by build index.
    /// </summary>
    public void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    public void LoadLevel(int levelNumber)
    {
        Application.LoadLevel(levelNumber);
    }
}
