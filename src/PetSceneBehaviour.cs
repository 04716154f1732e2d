/*
 * Holds references to the pet room scene's objects, set in the editor; it has no logic of its own,
 * and any field left unassigned stays null for the code that reads it.
 */
using UnityEngine;

/// <summary>
/// What the pet room scene holds: where the pet and its egg stand, the incubator's docks and
/// titles, and its camera.
/// </summary>
public class PetSceneBehaviour : MonoBehaviour
{
    public Camera UseCamera = null;
    public PlayMakerFSM PetSceneFSM = null;
    public GameObject LabelGroup = null;
    public GameObject TransCountdown = null;
    public UISprite PreNumPic = null;
    public UISimpleGrid GridCountDown = null;
    public GameObject PetPos = null;
    public Transform PetEggPos = null;
    public UISprite PicMoney = null;
    public UILabel TxtPayValue = null;
    public UILabel TxtTimeValue = null;
    public UILabel TxtIncubatorLevel = null;
    public TweenScale TweenAllTitle = null;
    /// <summary>
    /// Every dock is listed beside a TL and a BR transform; all of them are assigned in the editor,
    /// not by code.
    /// </summary>
    public Transform IncubationDock = null;
    public Transform IncubationDockTL = null;
    public Transform IncubationDockBR = null;
    public Transform HatchBtnDock = null;
    public Transform HatchBtnDockTL = null;
    public Transform HatchBtnDockBR = null;
    public Transform HatchShellDock = null;
    public Transform HatchShellDockTL = null;
    public Transform HatchShellDockBR = null;
    public Transform HatchSpeedUpDock = null;
    public Transform HatchSpeedUpDockTL = null;
    public Transform HatchSpeedUpDockBR = null;
    public Transform MyPetDock = null;
    public Transform MyPetDockTL = null;
    public Transform MyPetDockBR = null;
}
