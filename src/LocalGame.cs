/*
 * Static registry of the game's managers, filled in by those managers as they start; for example
 * PlayerManager.Awake sets playerManager. Reset restores the scene loader and the -1 scene index
 * and clears the scene-bound references, but leaves backgroundMusic, playerManager,
 * inventoryManager and playerStore set.
 */
using BranoTia;
using SolvoNix;
using UnityEngine;
using SolvoNix.Audio;

public static class LocalGame
{
    public static BackgroundMusic backgroundMusic;
    public static MainMenu mainMenu;
    public static UIManager uiManager;
    public static UserManager userManager;
    public static PlayerManager playerManager;
    public static InventoryManager inventoryManager;
    public static PlayerStore playerStore;
    public static GameManager gameManager;
    public static UserRatingPrompter feedbackManager;
    public static OSMMachine osmMachine;

    public static SceneLoader sceneLoader = new SceneLoader();
    public static int currentSceneIndex = -1;

    public static void Reset()
    {
        sceneLoader = new SceneLoader();
        currentSceneIndex = -1;
        mainMenu = null;
        userManager = null;
        uiManager = null;
        gameManager = null;
        feedbackManager = null;
        osmMachine = null;
    }
}
