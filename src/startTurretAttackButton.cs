/*
 * Places a turret at a spawn point for the current wave and moves the local player to the matching
 * spot when the button is clicked after its cooldown. Update counts turretTime down each frame,
 * shows its whole seconds on a label and clamps it at zero. OnClick acts only at zero: it resets
 * the timer to 10, rewinds the button tween, plays the timer GUI tween and starts a coroutine that
 * rewinds that tween ten seconds later. An "activateTurretAttackButton" notification plays the
 * button tween, and LevelController.levelWaveNumber picks which of the eight position pairs is
 * used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class startTurretAttackButton : MonoBehaviour {
    public AudioClip turretPutSfx;
    public GameObject turretGameObj;
    public GameObject wave0TurretPosition;
    public GameObject wave1TurretPosition;
    public GameObject wave2TurretPosition;
    public GameObject wave3TurretPosition;
    public GameObject wave4TurretPosition;
    public GameObject wave5TurretPosition;
    public GameObject wave6TurretPosition;
    public GameObject wave7TurretPosition;
    public GameObject wave0TurretPlayerPosition;
    public GameObject wave1TurretPlayerPosition;
    public GameObject wave2TurretPlayerPosition;
    public GameObject wave3TurretPlayerPosition;
    public GameObject wave4TurretPlayerPosition;
    public GameObject wave5TurretPlayerPosition;
    public GameObject wave6TurretPlayerPosition;
    public GameObject wave7TurretPlayerPosition;
    public UILabel turretTimeLabel;
    public GameObject turretTimeGuiObj;
    /// <summary>
    /// Cooldown in seconds. Because it starts at 10, the first turret can be placed about ten
    /// seconds after this object starts updating.
    /// </summary>
    private float turretTime = 10;

    void Start () {
        // Registers for the notification named "activateTurretAttackButton", which matches the
        // name of the method further down.
        NotificationCenter.DefaultCenter.AddObserver(this, "activateTurretAttackButton");
    }

    void OnClick()
    {
        // Clicks during the cooldown are ignored. Update clamps the timer to exactly 0, so this
        // test passes once the time has run out.
        if (turretTime <= 0)
        {
            NGUITools.PlaySound(turretPutSfx);
            GetComponent<DOTweenAnimation>().DORewind();
            turretTime = 10;
            turretTimeGuiObj.GetComponent<DOTweenAnimation>().DOPlay();
            StartCoroutine(deActivateTurretTimer());

            // Waves 0 to 7 each use their own turret position and player position. For any other
            // wave number no turret is placed, even though the cooldown has already been reset.
            if (LevelController.levelWaveNumber == 0)
            {
                vp_Utility.Instantiate(turretGameObj, wave0TurretPosition.transform.position, wave0TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave0TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 1)
            {
                vp_Utility.Instantiate(turretGameObj, wave1TurretPosition.transform.position, wave1TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave1TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 2)
            {
                vp_Utility.Instantiate(turretGameObj, wave2TurretPosition.transform.position, wave2TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave2TurretPlayerPosition.transform.position;

            }
            else if (LevelController.levelWaveNumber == 3)
            {
                vp_Utility.Instantiate(turretGameObj, wave3TurretPosition.transform.position, wave3TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave3TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 4)
            {
                vp_Utility.Instantiate(turretGameObj, wave4TurretPosition.transform.position, wave4TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave4TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 5)
            {
                vp_Utility.Instantiate(turretGameObj, wave5TurretPosition.transform.position, wave5TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave5TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 6)
            {
                vp_Utility.Instantiate(turretGameObj, wave6TurretPosition.transform.position, wave6TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave6TurretPlayerPosition.transform.position;
            }
            else if (LevelController.levelWaveNumber == 7)
            {
                vp_Utility.Instantiate(turretGameObj, wave7TurretPosition.transform.position, wave7TurretPosition.transform.rotation);
                vp_LocalPlayer.Position = wave7TurretPlayerPosition.transform.position;
            }
        }
    }

    void activateTurretAttackButton()
    {
        GetComponent<DOTweenAnimation>().DOPlay();
    }

    void Update()
    {
        turretTime -= Time.deltaTime;
        // The cast drops the fraction, so 9.7 shows as 9. The label is written before the clamp,
        // so a value like -0.02 also shows as 0.
        turretTimeLabel.text = ((int)turretTime).ToString();
        if (turretTime < 0)
        {
            turretTime = 0;
        }
    }

    IEnumerator deActivateTurretTimer()
    {
        // Matches the 10-second reset in OnClick, so the timer GUI rewinds at about the time the
        // next turret becomes available.
        yield return new WaitForSeconds(10);
        turretTimeGuiObj.GetComponent<DOTweenAnimation>().DORewind();
    }

}
