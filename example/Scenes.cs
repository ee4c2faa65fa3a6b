// The host's part of the two scene files: creates the scenes' objects from the game's classes and
// wires their fields, as Unity would load them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 as the menu and any other index as the game, creating each object with Make and
/// wiring component fields directly. It runs from Engine.Start and at each scene switch, after the
/// object list has been cleared. Objects join Engine.objects in creation order, which is the order
/// in which frames start and update them and the screen lists them.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        if (index == 0)
        {
            Menu();
        }
        else
        {
            Game();
        }
    }

    /// <summary>
    /// The parent is set before the position, so x and z are world coordinates; every object starts
    /// on y = 0.
    /// </summary>
    static GameObject Make(string name, float x, float z, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        made.transform.position = new Vector3(x, 0, z);
        return made;
    }

    static void Menu()
    {
        StateMachineKCM stateMachine = Make("StateMachine", 0, 0).AddComponent<StateMachineKCM>();
        stateMachine.guiMenu = Make("MenuPanel", 0, 0);
        stateMachine.guiWin = Make("WinPanel", 0, 0);
        HighScore highScore = stateMachine.guiWin.AddComponent<HighScore>();
        highScore.textScore = Make("Score", 0, 0, stateMachine.guiWin).AddComponent<Text>();
        highScore.textHighScore = Make("Best", 0, 0, stateMachine.guiWin).AddComponent<Text>();
        // The panel is hidden after its children exist, so Score and Best are inactive in the
        // hierarchy too until it is shown.
        stateMachine.guiWin.SetActive(false);
    }

    static void Game()
    {
        GameObject ground = Make("Ground", 0, 0);
        // A 1-high box centred at y = -0.5 puts the ground's top at y = 0, where the other objects
        // stand; at 200 wide it catches downward rays anywhere within 100 units of the origin on x
        // and z.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        GameObject mainCamera = Make("Main Camera", 0, 0);
        // Twenty units up, the camera maps screen point (x, y) to world (camera x + x, camera z +
        // y).
        mainCamera.transform.position = new Vector3(0, 20, 0);
        mainCamera.AddComponent<Camera>();
        CameraBehaviour follow = mainCamera.AddComponent<CameraBehaviour>();

        GameObject playerObject = Make("Player", 0, 0);
        playerObject.AddComponent<MeshRenderer>();
        playerObject.AddComponent<NavMeshAgent>();
        Player player = playerObject.AddComponent<Player>();
        follow.target = player.transform;
        UiNameTo3D nameLabel = playerObject.AddComponent<UiNameTo3D>();
        nameLabel.nameUI3D = Make("PlayerName", 0, 0).AddComponent<Text>();
        nameLabel.nameUI3D.text = "Player";
        player.deathFX = playerObject.AddComponent<ParticleSystem>();
        GameObject zBlast = Make("ZBlast", 0, 0);
        player.particleZSpell = zBlast.AddComponent<ParticleSystem>();
        zBlast.AddComponent<ParticleBehaviour>();
        zBlast.SetActive(false);

        // Prefabs stand outside the scene until Instantiate copies them in.
        player.aSpellProjectile = Make("Projectile", 0, 0);
        player.aSpellProjectile.AddComponent<MeshRenderer>();
        player.aSpellProjectile.AddComponent<Rigidbody>().mass = 0.01f;
        // Once out of the scene list, the prefab is not updated, listed or found by Engine.Active,
        // but it keeps its components for Instantiate to copy.
        Engine.objects.Remove(player.aSpellProjectile);
        player.shotLine = Make("ShotLine", 0, 0).AddComponent<LineRenderer>();
        Engine.objects.Remove(player.shotLine.gameObject);

        Level level = Make("Level", 0, 0).AddComponent<Level>();
        level.player = player;
        GameObject level1 = Make("Level1", 0, 0);
        Make("End1", 30, 0, level1);
        Make("Start1", 0, 0, level1);
        GameObject level2 = Make("Level2", 0, 0);
        Make("End2", 30, 40, level2);
        Make("Start2", 0, 40, level2);
        level2.SetActive(false);
        level.levels = new List<GameObject> { level1, level2 };
        // Enemy1 and Enemy2 flank the way from the first start toward End1, and Enemy3 sits on the
        // second level's row at z = 40.
        level.ennemies = new List<AI> { Ennemy("Enemy1", 20, 8, player), Ennemy("Enemy2", 22, -8, player), Ennemy("Enemy3", 18, 40, player) };

        UIBehaviour hud = Make("HUD", 0, 0).AddComponent<UIBehaviour>();
        hud.btnA = Make("BtnA", 0, 0, hud.gameObject).AddComponent<Button>();
        hud.btnZ = Make("BtnZ", 0, 0, hud.gameObject).AddComponent<Button>();
        hud.btnE = Make("BtnE", 0, 0, hud.gameObject).AddComponent<Button>();
        hud.timer = Make("Timer", 0, 0, hud.gameObject).AddComponent<Text>();
        hud.hp = Make("HP", 0, 0, hud.gameObject).AddComponent<Text>();
        hud.player = player;
    }

    static AI Ennemy(string name, float x, float z, Player player)
    {
        GameObject ennemy = Make(name, x, z);
        ennemy.tag = "Ennemy";
        ennemy.AddComponent<MeshRenderer>();
        // The 1 by 2 by 1 box spans y from -1 to 1, so a downward ray over an enemy meets its top
        // at y = 1 before it meets the ground.
        ennemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        ennemy.AddComponent<NavMeshAgent>().speed = 3.5f;
        AI ai = ennemy.AddComponent<AI>();
        ai.player = player;
        ai.deathFX = ennemy.AddComponent<ParticleSystem>();
        // The hit effect is a child placed at the enemy's own x and z, so its local offset is zero
        // and it moves with the enemy.
        ai.attackFX = Make(name + "Hit", x, z, ennemy).AddComponent<ParticleSystem>();
        return ai;
    }
}
