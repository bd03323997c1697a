/*
 * Lobby buttons load game scenes by name: LoadGame1 opens "Game2", LoadGame2 opens "Game3" and
 * LoadGame3 opens "Game". Escape quits.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {

    }
    public void LoadGame1()
    {
        Application.LoadLevel("Game2");
    }

    public void LoadGame2()
    {
        Application.LoadLevel("Game3");
    }

    public void LoadGame3()
    {
        Application.LoadLevel("Game");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
    }
}
