/*
 * Lets a gamepad or keyboard pick a world on a circular select screen by stick direction, then
 * confirm, go back or press the dream button on it. The stick angle is snapped to 45 degree steps
 * and mapped through WorldByRotations to a world slot. Update then eases rotationTransform toward
 * that angle each frame. Actions from a ControllerInput created in Awake are hooked in OnEnable
 * and removed in OnDisable, and GameGUI menus opening or closing switch the gameplay map off and
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.InputSystem;
using TMPro;
using DG.Tweening;
using UnityEngine.InputSystem.LowLevel;

public class WorldControllerSelection : MonoBehaviour
{
    [SerializeField]
    WorldManager WorldManager;
    [SerializeField]
    internal Animator animator;
    [SerializeField]
    GameGUI GameGUI;
    public float rotationSpeed;
    /// <summary>
    /// Z rotation per WorldByRotation slot in enum order: 45 degree clockwise steps from world1,
    /// with world8 at +45.
    /// </summary>
    public int[] WorldByRotations = new[] { 0, -45, -90, -135, -180, -225, -270, +45 };
    private bool showWorldCursor;
    bool hasGamePad;
    bool selectionLocked;

    bool ShowingWorldCursor
    {

        get { return showWorldCursor; }
        // The animator cursor shows only while a gamepad-style device is active, but the stored
        // value is kept so HasGamePad can reapply it.
        set
        {
            showWorldCursor = value;
            if (hasGamePad)
            {
                animator.SetBool("showWorldCursor", value);
            }
            else
            {
                animator.SetBool("showWorldCursor", false);
            }
        }
    }
    internal void ShowWorldCursor(bool showCursor,bool reset=true)
    {
        showWorldCursor = showCursor;
        ShowingWorldCursor = showCursor;
        // Uses the non-short-circuit & on bools; the position resets only when both are true.
        if(showCursor &reset)
        {
            ResetSelectionPosition();
        }
    }

    internal bool HasGamePad
    {
        get
        {
            return hasGamePad;
        }
        set
        {
            hasGamePad = value;
            // Reapplies the stored cursor flag so the animator follows the new device state.
            ShowingWorldCursor = showWorldCursor;
            animator.SetBool("deviceConnected", value);
        }
    }
    internal bool SelectionLocked
    {
        get
        {
            return selectionLocked;
        }
        set
        {
            selectionLocked = value;
            animator.SetBool("selectionLocked", value);
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        ResetSelectionPosition();
    }
    void ResetSelectionPosition()
    {
        angle = 0;
        worldByRotation = WorldByRotation.world1;
        currentWorldNum = 0;
        rotationTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
    #region LinkToController
    private void OnEnable()
    {
        gameContollerInput.Gameplay.Enable();
        gameContollerInput.Gameplay.WorldControllerSelection.performed += WorldControllerSelection_performed;
        gameContollerInput.Gameplay.MainTap.performed += MainTap_performed;
        gameContollerInput.Gameplay.WorldBack.performed += BackButton_performed;
        gameContollerInput.Gameplay.DreamButton.performed += DreamButton_performed;
        InputSystem.onDeviceChange += InputSystem_onDeviceChange;
        GameGUI.onMenuOpened += OnMenuOpened;
        GameGUI.onMenuClosed += OnMenuClosed;
        gameContollerInput.Listeners.KeyboardActive.performed += KeyboardActive_performed;
        gameContollerInput.Listeners.MouseActive.performed += MouseActive_performed;
        // The GamePad listener shares the keyboard handler, so either marks a gamepad-style device
        // as active.
        gameContollerInput.Listeners.GamePad.performed += KeyboardActive_performed;
        gameContollerInput.Listeners.Enable();
        
    }

    private void OnMenuClosed()
    {
        gameContollerInput.Gameplay.Enable();
    }

    private void OnMenuOpened()
    {
        // Stops stick and tap actions while a menu is open, so the selection cannot move behind
        // it.
        gameContollerInput.Gameplay.Disable();
    }

    private void OnDisable()
    {
        gameContollerInput.Gameplay.WorldControllerSelection.performed -= WorldControllerSelection_performed;
        gameContollerInput.Gameplay.MainTap.performed -= MainTap_performed;
        gameContollerInput.Gameplay.WorldBack.performed -= BackButton_performed;
        gameContollerInput.Gameplay.DreamButton.performed -= DreamButton_performed;
        gameContollerInput.Gameplay.Disable();
        InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
        GameGUI.onMenuOpened -= OnMenuOpened;
        GameGUI.onMenuClosed -= OnMenuClosed;
        gameContollerInput.Listeners.KeyboardActive.performed -= KeyboardActive_performed;
        gameContollerInput.Listeners.MouseActive.performed -= MouseActive_performed;
        gameContollerInput.Listeners.GamePad.performed -= KeyboardActive_performed;
        gameContollerInput.Listeners.Disable();

    }

    private void MouseActive_performed(InputAction.CallbackContext obj)
    {
        // Any mouse action switches to pointer mode, hiding the cursor through the HasGamePad
        // setter.
        if (HasGamePad)
        {
            HasGamePad = false;
        }
    }

    private void KeyboardActive_performed(InputAction.CallbackContext obj)
    {
        if (!HasGamePad)
        {
            HasGamePad = true;
            
        }
    }

    private void InputSystem_onDeviceChange(InputDevice device, InputDeviceChange arg2)
    {
        SetActiveState();

    }

    private void SetActiveState()
    {
        // Any gamepad or keyboard counts as gamepad-style; the else branch rereads HasGamepad,
        // which was just false here.
        if (StaticGameTools.HasGamepad || StaticGameTools.HasKeyboard)
        {
            HasGamePad = true;
        }
        else
        {
            HasGamePad = StaticGameTools.HasGamepad;
        }
    }

    private void Awake()
    {
        // Awake runs before OnEnable, which subscribes to this object, so it must exist first.
        gameContollerInput = new ControllerInput();
        SetActiveState();

    }

    private void DreamButton_performed(InputAction.CallbackContext obj)
    {
        if (AllowInputFromLevel)
        {
            animator.SetTrigger("Select");
            WorldManager.Worlds[currentWorldNum]._WorldBTNPrefab.DreamButtonPressed();
        }
    }

    private void BackButton_performed(InputAction.CallbackContext obj)
    {
        if(AllowInputFromLevel)
        {
            animator.SetTrigger("Select");
            WorldManager.WorldUnselected();
        }
    }

    void MainTap_performed(InputAction.CallbackContext obj)
    {
        if (AllowInput)
        {

            var SelectionIsLocked = false;
            // Country mode needs the world unlocked; Level mode needs the level unlocked and its
            // world unlocked. Any other mode presses nothing and leaves the lock flag false.
            if (WorldManager.Worlds[currentWorldNum].levelMode == WorldManager.WorldBtnMode.Country)
            {
                if (WorldManager.Worlds[currentWorldNum].Unlocked)
                {
                    WorldManager.Worlds[currentWorldNum].ButtonPressed();
                    WorldManager.Worlds[currentWorldNum]._WorldBTNPrefab._Anim.SetTrigger("Pressed");
                }
                else
                {
                    SelectionIsLocked = true;
                }
            }
            else
            if (WorldManager.Worlds[currentWorldNum].levelMode == WorldManager.WorldBtnMode.Level)
            {

                if (!WorldManager.Worlds[currentWorldNum].CheckLocked() && WorldManager.SelectedWorldUnlocked(currentWorldNum))
                {
                    WorldManager.Worlds[currentWorldNum].ButtonPressed();
                    WorldManager.Worlds[currentWorldNum]._WorldBTNPrefab._Anim.SetTrigger("Pressed");
                }
                else
                {
                    SelectionIsLocked = true;
                }

            }
            // Set on every tap so the animator's locked flag reflects this attempt before Select
            // fires.
            SelectionLocked= SelectionIsLocked;
            animator.SetTrigger("Select");
        }

    }

    internal void AutoSetSelectionPosition(WorldByRotation oldWorld,WorldByRotation newWorld)
    {
        // Snaps straight to the old world's angle, then sets the new one as target so Update eases
        // between them.
        angle = WorldByRotations[(int)oldWorld];
        rotationTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        ShowWorldCursor(true, false);
        angle = WorldByRotations[(int)newWorld];
        worldByRotation = newWorld;
        currentWorldNum =(int) newWorld;
    }

    void WorldControllerSelection_performed(InputAction.CallbackContext obj)
    {
        if(AllowInput)
        {
            var value = obj.ReadValue<Vector2>();
            // Deflections at or below 0.75 are ignored, so only a firm push changes the selection.
            if (value.magnitude > 0.75f)
            {

                // Example: stick up (0,1) gives 90, snapped 90, minus 90 is 0, slot world1. Stick
                // right gives -90, world3. Stick left gives 180 then 90, which is absent from the
                // table and so is handled as world7, the slot at -270.
                angle = Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg;
                angle = Mathf.Round(angle / 45) * 45;
                angle += -90;
                var worldSlot = currentWorldNum;
                if (angle == 90)
                {
                    worldByRotation = WorldByRotation.world7;
                    worldSlot =(int) worldByRotation;
                }
                else
                {
                    // IndexOf gives -1 for a missing angle, which the clamp turns into slot 0.
                    worldSlot = System.Array.IndexOf(WorldByRotations, Mathf.RoundToInt(angle));
                    worldSlot = Mathf.Clamp(worldSlot, 0, WorldByRotations.Length);
                    worldByRotation = (WorldByRotation)worldSlot;
                }
                currentWorldNum = worldSlot;
                // Restarting the delayed call means colours refresh only after the stick rests on
                // one slot for 0.1 seconds.
                CancelInvoke("UpdateWorldColours");
                Invoke("UpdateWorldColours", 0.1f);
                
                
            }
        }
        
        
    }
    void UpdateWorldColours()
    {
        // Skipped for non-Country worlds and while the mood manager reports a world state change.
        if (WorldManager.Worlds[currentWorldNum].levelMode == WorldManager.WorldBtnMode.Country &&
            !WorldManager._LevelMoodsManager.worldStateChanging)
        {
            var world = WorldManager.Worlds[currentWorldNum];
            WorldManager.ShowWorldColours(ref world, false);
        }

    }
    private void Update()
    {
        if (AllowInput)
        {
            Quaternion target = Quaternion.Euler(new Vector3(0, 0, angle));
            // Moves a deltaTime-scaled fraction of the remaining rotation each frame, easing
            // toward the target.
            rotationTransform.rotation = Quaternion.Slerp(rotationTransform.rotation, target, Time.deltaTime * rotationSpeed);
        }
    }
    #endregion
    bool AllowInput
    {
        get
        {
            // Country mode always allows input; Level mode also needs WorldManager input, a shown
            // cursor and no open menu.
            if(GameGUI.mode == WorldManager.WorldBtnMode.Country ||
                (GameGUI.mode == WorldManager.WorldBtnMode.Level && 
                WorldManager.AllowInput && showWorldCursor && !GameGUI.MenuOpen))
            {
                return true;
            }
            return false;
        }
    }
    bool AllowInputFromLevel
    {
        get
        {
            // Matches only AllowInput's Level case, so the dream and back buttons do nothing in
            // Country mode.
            if(GameGUI.mode == WorldManager.WorldBtnMode.Level &&
                WorldManager.AllowInput && showWorldCursor && !GameGUI.MenuOpen)
            {
                return true;
            }
            return false;
        }
    }
    public enum WorldByRotation
    {
        world1,
        world2,
        world3,
        world4,
        world5,
        world6,
        world7,
        world8,

    }
    public Transform rotationTransform;
    ControllerInput gameContollerInput;
    float angle;
    public WorldByRotation worldByRotation;
    public int currentWorldNum;
}
