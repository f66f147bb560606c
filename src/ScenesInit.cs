using UnityEngine;

/// <summary>
/// The older version's play scene (build index 1) holds all its screens. mode, set before that
/// scene is loaded, says what it opens on: 0 the home screen, 1 the race. initScene(n) shows screen
/// n and hides the others: 0 the home screen (GUIHomepage), 1 the race, 2 the bike carousel
/// (SelectMoto), 3 the road carousel (SelectRoad).
/// </summary>
public class ScenesInit : MonoBehaviour
{
    public static int mode;
    /// <summary>The race camera (CameraScript): the bike and the tunnel rings send it messages.</summary>
    public static GameObject gameCamera;

    /// <summary>The screens' root objects, in initScene's order.</summary>
    public GameObject[] screens;
    public GameObject raceCamera;

    static ScenesInit current;

    void Awake()
    {
        current = this;
        gameCamera = raceCamera;
        initScene(mode);
    }

    public static void initScene(int n)
    {
        for (int i = 0; i < current.screens.Length; i++)
        {
            current.screens[i].SetActive(i == n);
        }
    }
}
