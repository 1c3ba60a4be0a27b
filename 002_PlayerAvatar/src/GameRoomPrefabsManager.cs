/*
 * Holds inspector-assigned references to the prefabs a game room uses: ball indicators, physics
 * manager, players factory, screen input, win/lose controller and game UI. Each one is exposed
 * through a read-only property. The class instantiates nothing itself.
 */
using UnityEngine;

public class GameRoomPrefabsManager : MonoBehaviour 
{
    /// <summary>
    /// Every field here is filled in the inspector; a field left unassigned makes its property
    /// return null.
    /// </summary>
    [SerializeField]
    BallOutOfScreenIndicator ballsIndicatorManagerPrefab;
    public BallOutOfScreenIndicator BallsIndicatorManagerPrefab
    {
        get { return ballsIndicatorManagerPrefab; }
    }

    [SerializeField] PhysicManager physicsManagerPrefab;
    public PhysicManager PhysicsManagerPrefab
    {
        get { return physicsManagerPrefab; }
    }

    [SerializeField]
    PlayersFactory playersFactoryPrefab;
    public PlayersFactory PlayersFactoryPrefab
    {
        get { return playersFactoryPrefab; }
    }

    [SerializeField]
    ScreenInputManager screenInputManagerPrefab;
    public ScreenInputManager ScreenInputManagerPrefab 
    {
        get { return screenInputManagerPrefab; }
    }

    [SerializeField]
    WinLoseController winLoseControllerPrefab;
    public WinLoseController WinLoseControllerPrefab
    {
        get { return winLoseControllerPrefab; }
    }

    [SerializeField]
    GameUserInterface gameUserInterfacePrefab;
    public GameUserInterface GameUserInterfacePrefab
    {
        get { return gameUserInterfacePrefab; }
    }
}
