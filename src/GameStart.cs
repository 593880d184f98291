using UnityEngine;

/// <summary>
/// The start component: creates the player and the font, loads the main bundle and then shows the
/// lobby.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Awake()
    {
        World.player = new Player();
        World.GameFont = gameObject.AddComponent<UIFont>();
    }

    private void Start()
    {
        ResourcesManager.OnResourcesLoaded += OnResourcesLoaded;
        ResourcesManager.instance.StartLoad();
    }

    private void OnResourcesLoaded()
    {
        ResourcesManager.OnResourcesLoaded -= OnResourcesLoaded;
        ScreenManager.load_screen(EScreen.lobby);
    }
}
