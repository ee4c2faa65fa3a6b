/*
 * Keeps the game state in a static field that survives scene loads and shows the matching menu or
 * win panel every frame. GoPlay sets PLAY and loads scene 1; Level sets WIN and loads scene 0,
 * where the panel follows the state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum Etat { MENU, PLAY, WIN}
public class StateMachineKCM : MonoBehaviour
{
    public static StateMachineKCM instance;
    public static Etat state;

    public GameObject guiMenu;
    public GameObject guiWin;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        guiMenu.SetActive(state == Etat.MENU);
        guiWin.SetActive(state == Etat.WIN);
    }

    public void SetState(Etat newState)
    {
        state = newState;
    }
    
    public void OnClickQuit()
    {
        Application.Quit();
    }

    public void GoPlay()
    {
        SetState(Etat.PLAY);
        SceneManager.LoadScene(1);
    }

    public void SetStateToWin()
    {
        SetState(Etat.WIN);
    }

    public void SetStateToMenu()
    {
        SetState(Etat.MENU);
    }
}
