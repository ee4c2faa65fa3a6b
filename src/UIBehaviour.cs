/*
 * Refreshes the HUD every frame with the rounded Level timer and the player's HP. A spell disables
 * its button through SetInteractableButton. Update then adds frame time to that button's own timer
 * until it reaches the player's matching cooldown, resets the timer and enables the button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBehaviour : MonoBehaviour
{
    public Button btnA;
    public Button btnZ;
    public Button btnE;
    public Text timer;
    public Text hp;
    public Player player;

    private float aTimer;
    private float zTimer;
    private float eTimer;
    public static UIBehaviour instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        timer.text = Mathf.Round(Level.timer).ToString();
        hp.text = "Vie : " + player.HP.ToString();

        if (!btnA.interactable)
        {
            // With aCooldown 20, the button returns on the first frame after 20 seconds of summed
            // frame time.
            if(aTimer < player.aCooldown)
            {
                aTimer += Time.deltaTime;
            }
            else
            {
                aTimer = 0;
                btnA.interactable = true;
            }
        }
        if (!btnZ.interactable)
        {
            if (zTimer < player.zCooldown)
            {
                zTimer += Time.deltaTime;
            }
            else
            {
                zTimer = 0;
                btnZ.interactable = true;
            }
        }
        if (!btnE.interactable)
        {
            // When a kill enables E early, eTimer keeps its partial count for the next cooldown.
            if (eTimer < player.eCooldown)
            {
                eTimer += Time.deltaTime;
            }
            else
            {
                eTimer = 0;
                btnE.interactable = true;
            }
        }
    }

    /// <summary>
    /// Only 'A', 'Z' and 'E' map to buttons; any other letter changes nothing.
    /// </summary>
    public void SetInteractableButton(char btnLetter, bool b)
    {
        switch (btnLetter)
        {
            case 'A':
                btnA.interactable = b;
                break;
            case 'Z':
                btnZ.interactable = b;
                break;
            case 'E':
                btnE.interactable = b;
                break;
            default:
                break;
        }
    }
}
