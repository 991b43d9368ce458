/*
 * Turns each world tap, while no menu is open, into the next step of a three-phase cycle. In phase
 * 0, OBJClicked is called on one of the current world's environment objects per tap, up to its
 * WorldProgress. Phase 1 sets the achievement on the next statue active in game, and phase 2
 * clicks one of two ruyas depending on the mode. currentPhase and itemCount hold the position
 * between taps, and CheckConditions moves to the next phase once itemCount reaches that phase's
 * count.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

public class WorldTouch : MonoBehaviour
{
    static WorldTouch Instance;

    [SerializeField] private WorldManager WorldManager;

    [SerializeField]
    private WorldItems[] worldMushroomItems;

    [SerializeField] private GoalCounter[] statues;

    [SerializeField] private TORTEVO[] ruyas;

    /// <summary>
    /// Entry count per phase: [0] the current world's progress (set at each tap), [1] statues,
    /// [2] ruyas. CheckConditions compares itemCount against these.
    /// </summary>
    private int[] phaseItemCounts;

    int currentPhase = 0;
    int itemCount = 0;


    private ControllerInput gameContollerInput;

    private void Awake()
    {
      
        Instance = this;

        gameContollerInput = new ControllerInput();

        phaseItemCounts = new int[3];
        phaseItemCounts[1] = statues.Length;
        phaseItemCounts[2] = ruyas.Length;
        

    }

    private void OnEnable()
    {
        gameContollerInput.Gameplay.Enable();
        // Awake must already have created gameContollerInput, and OnDisable removes this handler
        // again.
        gameContollerInput.Gameplay.TouchWorld.started += Gameplay_TouchWorld;
    }
    private void OnDisable()
    {
        gameContollerInput.Gameplay.Disable();
        gameContollerInput.Gameplay.TouchWorld.started -= Gameplay_TouchWorld;
    }

    [Serializable]
    public struct WorldItems
    {
        public EnvironmentObj[] EnvironmentObj;

    }

    private void Gameplay_TouchWorld(InputAction.CallbackContext obj)
    {
        if (!GameGUI.IsMenuOpen)
        {
            // Example with WorldProgress 2: the first two taps click objects 0 and 1. itemCount
            // then reaches 2, so CheckConditions switches to phase 1 and the third tap goes to the
            // statues.
            phaseItemCounts[0] = WorldManager.GetCurrentWorld.WorldProgress;
            if (currentPhase == 0)
            {
                if (itemCount < WorldManager.GetCurrentWorld.WorldProgress)
                {
                    worldMushroomItems[WorldManager.CurrentWorldSelected]
                        .EnvironmentObj[itemCount].OBJClicked();
                }
                else
                {
                    currentPhase++;
                    itemCount = 0;
                    CheckConditions();
                    // Returns to skip the shared increment, so the statue phase starts at zero.
                    return;
                }

            }
            else if (currentPhase == 1)
            {

                if (GameGUI.Mode == WorldManager.WorldBtnMode.InGame)
                {
                    // Skips statues that are not active in game and sets the achievement on the
                    // first active one; the shared increment below then moves past it. If none is
                    // left, itemCount ends above statues.Length and CheckConditions moves on to
                    // phase 2.
                    while (itemCount < statues.Length)
                    {
                        if (statues[itemCount].isAciveInGame)
                        {
                            statues[itemCount].SetAchievment();
                            break;
                        }
                        else
                        {
                            itemCount++;
                        }
                    }
                }
                else if (GameGUI.Mode == WorldManager.WorldBtnMode.World ||
                         GameGUI.Mode == WorldManager.WorldBtnMode.Level)
                {
                    currentPhase++;
                    itemCount = 0;
                    CheckConditions();
                    return;
                }
            }
            else if (currentPhase == 2)
            {
                // Setting itemCount to -1 lets the shared increment bring it back to 0, so the
                // cycle starts over at phase 0.
                currentPhase = 0;
                itemCount = -1;
                if (GameGUI.Mode == WorldManager.WorldBtnMode.InGame)
                {
                    ruyas[0].PointerClicked();
                }
                else if (GameGUI.Mode == WorldManager.WorldBtnMode.World ||
                         GameGUI.Mode == WorldManager.WorldBtnMode.Level)
                {
                    ruyas[1].PointerClicked();
                }
            }

            itemCount++;
            CheckConditions();
        }
    }

    private void CheckConditions()
    {
        // Example: in phase 1 with 3 statues, an itemCount of 3 is reset to 0 and the phase
        // becomes 2. Leaving the last phase wraps currentPhase back to 0.
        if (itemCount >= phaseItemCounts[currentPhase])
        {
            itemCount = 0;
            currentPhase++;
            if (currentPhase >= phaseItemCounts.Length)
            {
                currentPhase = 0;
            }
        }
    }

}
