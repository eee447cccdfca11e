using UnityEngine;

/// <summary>
/// Carries the player's choices from scene to scene, so it outlives scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GameManager").AddComponent<GameManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
    /// <summary>
    /// All 1-based, as the scenes index their arrays with the value minus one.
    /// </summary>
    public int ItemShapeSelect;
    public int ItemColorSelect;
    public int ItemTypeSelection;
    public bool mixStartAfterAnimation;
    /// <summary>
    /// Full stretches done in the stretch scene.
    /// </summary>
    public int countMaxPower;
}
