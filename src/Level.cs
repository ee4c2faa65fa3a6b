/*
 * Runs level flow in the play scene. Each entry in levels must have an end marker as child 0 and a
 * start marker as child 1. Coming within 3 units of the end marker activates the next level and
 * moves the player to its start. Past the last level, the timer becomes HighScore.score, the state
 * becomes WIN and scene 0 loads. Update also kills the player at zero HP, then after
 * timeBeforePlayerRespawn seconds restores the player and every listed enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public static Level instance;
    public List<AI> ennemies;
    public Player player;
    public List<GameObject> levels;

    private Transform currentEndLevel;
    private Transform currentStartLevel;
    public int currentLevel;
    public static float timer;

    public float timeBeforePlayerRespawn = 2.0f;
    private float timeSincePlayerDeath;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        HighScore.score = 0;
        currentEndLevel = levels[0].transform.GetChild(0).transform;
        currentStartLevel = levels[0].transform.GetChild(1).transform;
        // Level.instance stays null until this Start runs, so Player must not read it earlier.
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(player.transform.position, currentEndLevel.position) < 3)
        {
            LoadNextLevel();
        }
        timer += Time.deltaTime;

        // After three deaths respawning stops and the player stays dead.
        if (player.HP <= 0 && player.deathCount < 3)
        {
            // The dead flag makes KillPlayer run once per death, so deathCount rises by one; the
            // delay counter then runs until RespawnPlayer restores HP.
            if (!player.dead)
            {
                KillPlayer();
                timeSincePlayerDeath = 0;
            }
            timeSincePlayerDeath += Time.deltaTime;
            if (timeSincePlayerDeath > timeBeforePlayerRespawn)
            {
                RespawnPlayer();
                RespawnEnnemies();
            }
        }
    }
    
    private void LoadNextLevel()
    {
        if(currentLevel + 1 < levels.Count)
        {
            currentLevel += 1;
            levels[currentLevel].SetActive(true);
            currentEndLevel = levels[currentLevel].transform.GetChild(0).transform;
            currentStartLevel = levels[currentLevel].transform.GetChild(1).transform;
            // The agent is switched off while the transform is moved and back on afterwards, the
            // same order RespawnPlayer and RespawnEnnemies use.
            player.GetComponent<NavMeshAgent>().enabled = false;
            player.transform.position = new Vector3(currentStartLevel.position.x, 0, currentStartLevel.position.z);
            player.GetComponent<NavMeshAgent>().enabled = true;
        }
        else
        {
            Debug.Log("Show Win");
            HighScore.score = (int)timer;
            StateMachineKCM.state = Etat.WIN;
            SceneManager.LoadScene(0);
        }
    }

    public void KillPlayer()
    {
        player.dead = true;
        player.deathCount++;
        player.deathFX.Play();
        player.GetComponent<MeshRenderer>().enabled = false;
        player.GetComponent<NavMeshAgent>().enabled = false;
        player.enabled = false;
    }

    public void RespawnPlayer()
    {
        player.enabled = true;
        player.GetComponent<NavMeshAgent>().enabled = false;
        player.transform.position = new Vector3(currentStartLevel.position.x, 0, currentStartLevel.position.z);
        player.GetComponent<NavMeshAgent>().enabled = true;
        player.GetComponent<MeshRenderer>().enabled = true;
        player.dead = false;
        player.HP = 5;
    }


    public void RespawnEnnemies()
    {
        foreach(AI ennemy in ennemies)
        {
            ennemy.HP = ennemy.baseHP;
            ennemy.dead = false;
            ennemy.enabled = true;
            ennemy.GetComponent<NavMeshAgent>().enabled = false;
            ennemy.transform.position = ennemy.startPos;
            ennemy.GetComponent<NavMeshAgent>().enabled = true;
            ennemy.GetComponent<BoxCollider>().enabled = true;
            ennemy.GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
