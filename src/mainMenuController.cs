/*
 * Drives the main menu and the weapon-selection screen. The difficulty buttons store a game mode
 * in PlayerPrefs and cross-fade to the weapon panel, where the previous and next buttons step
 * weaponNumber around a ring of seven weapons and rewrite the visible sprite and stat labels.
 * StartGame compares the crystal balance with the selected weapon's price. When the balance is too
 * low it opens the play-video overlay, whose rewarded ad adds 50 crystals, saves them and closes
 * the overlay. When the balance is enough, a coroutine stores the weapon name, locks the weapon
 * panel, fades in the loading panel and loads the game scene two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SA.Common.Pattern;
using UnityEngine.Advertisements;

public class mainMenuController : MonoBehaviour
{

    public UIPanel MainMenuPanel;
    public UIPanel LoadingPanel;
    public UIPanel WeaponPanel;
    /// <summary>
    /// Filled inside WaitAndLoadGameScene with every BoxCollider under WeaponPanel, so the whole
    /// panel can be made unclickable while the loading transition plays.
    /// </summary>
    private BoxCollider[] weaponPanelColliders;

    public UISprite loadingFillSprite;
    public UISprite WeaponAssaultRifle;
    public UISprite WeaponAK12;
    public UISprite WeaponAKM;
    public UISprite WeaponFAMAS;
    public UISprite WeaponM4A1;
    public UISprite WeaponP90;
    public UISprite WeaponShotgun;
    public UILabel WeaponPriceLabel;
    public UILabel WeaponNumberLabel;
    public UILabel WeaponNameLabel;
    public UILabel crystalCountLabel;
    public GameObject PlayVideoBgGO;
    public GameObject APPLYGO;
    public GameObject MainMenuButtonGO;
    public GameObject PreviousWeaponBgGO;
    public GameObject NextWeaponBgGO;
    public UILabel LabelRanking;
    public UILabel LabelFiringRate;
    public UILabel LabelRange;
    public UILabel LabelForce;
    public UILabel LabelDamage;
    public UILabel LabelClip;
    /// <summary>
    /// Passed to the game service manager when loadLeaderboardWindow opens the leaderboard UI.
    /// </summary>
    private string leaderBoardId = "Leaderboard";

    /// <summary>
    /// Selected weapon, 1 to 7 in the order Assault Rifle, AK12, AKM, FAMAS, M4A1, P90, Shotgun.
    /// selectPrevWeapon and selectNextWeapon wrap between 7 and 1. StartGame and
    /// WaitAndLoadGameScene branch on the same numbers, so a value outside 1 to 7 matches none of
    /// their branches.
    /// </summary>
    int weaponNumber = 1;
    /// <summary>
    /// Crystal balance. It is 50 until Start replaces it with the saved "crystalCount" value, and a
    /// finished rewarded ad adds 50 to it.
    /// </summary>
    int crystalCount = 50;

    /// <summary>
    /// Resets the selection to weapon 1, the Assault Rifle, and fills in its price of 50 and its
    /// stats. The panels are switched instantly by setting their alpha, not by playing the
    /// TweenAlpha components that switchToWeaponMenu uses.
    /// </summary>
    public void activateWeaponPanel()
    {
        weaponNumber = 1;
        WeaponAssaultRifle.enabled = true;
        WeaponPriceLabel.text = "50";
        WeaponNameLabel.text = "ASSAULT RIFLE";
        WeaponNumberLabel.text = weaponNumber.ToString();
        MainMenuPanel.alpha = 0f;
        WeaponPanel.alpha = 1f;
        LabelRanking.text = "Ranking: 1";
        LabelFiringRate.text = "Rate: 0.1";
        LabelRange.text = "Range: 100";
        LabelForce.text = "Force: 100";
        LabelDamage.text = "Damage: 100";
        LabelClip.text = "Capacity: 250";
    }

    /// <summary>
    /// Steps the selection one weapon back. Each branch hides the current sprite, shows the
    /// previous one and writes the same price, name and stat texts that selectNextWeapon uses for
    /// that weapon. The chain is else-if so only one branch runs per call; separate ifs would
    /// cascade, for example 7 would fall through to 6, then 5, and so on.
    /// </summary>
    public void selectPrevWeapon()
    {
        if (weaponNumber == 7)
        {
            weaponNumber = 6;
            WeaponShotgun.enabled = false;
            WeaponP90.enabled = true;
            WeaponPriceLabel.text = "100";
            WeaponNameLabel.text = "P90";
            LabelRanking.text = "Ranking: 6";
            LabelFiringRate.text = "Rate: 0.08";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 100";
            LabelDamage.text = "Damage: 250";
            LabelClip.text = "Capacity: 320";
        }
        else if (weaponNumber == 6)
        {
            weaponNumber = 5;
            WeaponP90.enabled = false;
            WeaponM4A1.enabled = true;
            WeaponPriceLabel.text = "200";
            WeaponNameLabel.text = "M4A1";
            LabelRanking.text = "Ranking: 5";
            LabelFiringRate.text = "Rate: 0.06";
            LabelRange.text = "Range: 200";
            LabelForce.text = "Force: 300";
            LabelDamage.text = "Damage: 400";
            LabelClip.text = "Capacity: 700";
        }
        else if (weaponNumber == 5)
        {
            weaponNumber = 4;
            WeaponM4A1.enabled = false;
            WeaponFAMAS.enabled = true;
            WeaponPriceLabel.text = "200";
            WeaponNameLabel.text = "FAMAS";
            LabelRanking.text = "Ranking: 4";
            LabelFiringRate.text = "Rate: 0.05";
            LabelRange.text = "Range: 300";
            LabelForce.text = "Force: 300";
            LabelDamage.text = "Damage: 200";
            LabelClip.text = "Capacity: 1000";
        }
        else if (weaponNumber == 4)
        {
            weaponNumber = 3;
            WeaponFAMAS.enabled = false;
            WeaponAKM.enabled = true;
            WeaponPriceLabel.text = "150";
            WeaponNameLabel.text = "AKM";
            LabelRanking.text = "Ranking: 3";
            LabelFiringRate.text = "Rate: 0.07";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 200";
            LabelDamage.text = "Damage: 400";
            LabelClip.text = "Capacity: 400";
        }
        else if (weaponNumber == 3)
        {
            weaponNumber = 2;
            WeaponAKM.enabled = false;
            WeaponAK12.enabled = true;
            WeaponPriceLabel.text = "100";
            WeaponNameLabel.text = "AK12";
            LabelRanking.text = "Ranking: 2";
            LabelFiringRate.text = "Rate: 0.09";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 200";
            LabelDamage.text = "Damage: 150";
            LabelClip.text = "Capacity: 300";
        }
        else if (weaponNumber == 2)
        {
            weaponNumber = 1;
            WeaponAK12.enabled = false;
            WeaponAssaultRifle.enabled = true;
            WeaponPriceLabel.text = "50";
            WeaponNameLabel.text = "ASSAULT RIFLE";
            LabelRanking.text = "Ranking: 1";
            LabelFiringRate.text = "Rate: 0.1";
            LabelRange.text = "Range: 100";
            LabelForce.text = "Force: 100";
            LabelDamage.text = "Damage: 100";
            LabelClip.text = "Capacity: 250";
        }
        else if (weaponNumber == 1)
        {
            // Wrap-around: stepping back from weapon 1 lands on weapon 7, the Shotgun, priced at
            // 150.
            weaponNumber = 7;
            WeaponAssaultRifle.enabled = false;
            WeaponShotgun.enabled = true;
            WeaponPriceLabel.text = "150";
            WeaponNameLabel.text = "SHOTGUN";
            LabelRanking.text = "Ranking: 7";
            LabelFiringRate.text = "Rate: 1";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 400";
            LabelDamage.text = "Damage: 500";
            LabelClip.text = "Capacity: 120";
        }
        // Set after the chain so the shown number follows whichever branch ran. An out-of-range
        // value leaves both the number and the labels unchanged.
        WeaponNumberLabel.text = weaponNumber.ToString();
    }
    /// <summary>
    /// Mirror of selectPrevWeapon that steps forward and wraps from 7 back to 1. The price texts
    /// here match the thresholds in StartGame. For example, weapon 4, the FAMAS, shows 200, and
    /// StartGame needs crystalCount of at least 200 for it.
    /// </summary>
    public void selectNextWeapon()
    {
        if (weaponNumber == 1)
        {
            weaponNumber = 2;
            WeaponAssaultRifle.enabled = false;
            WeaponAK12.enabled = true;
            WeaponPriceLabel.text = "100";
            WeaponNameLabel.text = "AK12";
            LabelRanking.text = "Ranking: 2";
            LabelFiringRate.text = "Rate: 0.09";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 200";
            LabelDamage.text = "Damage: 150";
            LabelClip.text = "Capacity: 300";
        }
        else if (weaponNumber == 2)
        {
            weaponNumber = 3;
            WeaponAK12.enabled = false;
            WeaponAKM.enabled = true;
            WeaponPriceLabel.text = "150";
            WeaponNameLabel.text = "AKM";
            LabelRanking.text = "Ranking: 3";
            LabelFiringRate.text = "Rate: 0.07";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 200";
            LabelDamage.text = "Damage: 400";
            LabelClip.text = "Capacity: 400";
        }
        else if (weaponNumber == 3)
        {
            weaponNumber = 4;
            WeaponAKM.enabled = false;
            WeaponFAMAS.enabled = true;
            WeaponPriceLabel.text = "200";
            WeaponNameLabel.text = "FAMAS";
            LabelRanking.text = "Ranking: 4";
            LabelFiringRate.text = "Rate: 0.05";
            LabelRange.text = "Range: 300";
            LabelForce.text = "Force: 300";
            LabelDamage.text = "Damage: 200";
            LabelClip.text = "Capacity: 1000";
        }
        else if (weaponNumber == 4)
        {
            weaponNumber = 5;
            WeaponFAMAS.enabled = false;
            WeaponM4A1.enabled = true;
            WeaponPriceLabel.text = "200";
            WeaponNameLabel.text = "M4A1";
            LabelRanking.text = "Ranking: 5";
            LabelFiringRate.text = "Rate: 0.06";
            LabelRange.text = "Range: 200";
            LabelForce.text = "Force: 300";
            LabelDamage.text = "Damage: 400";
            LabelClip.text = "Capacity: 700";
        }
        else if (weaponNumber == 5)
        {
            weaponNumber = 6;
            WeaponM4A1.enabled = false;
            WeaponP90.enabled = true;
            WeaponPriceLabel.text = "100";
            WeaponNameLabel.text = "P90";
            LabelRanking.text = "Ranking: 6";
            LabelFiringRate.text = "Rate: 0.08";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 100";
            LabelDamage.text = "Damage: 250";
            LabelClip.text = "Capacity: 320";
        }
        else if (weaponNumber == 6)
        {
            weaponNumber = 7;
            WeaponP90.enabled = false;
            WeaponShotgun.enabled = true;
            WeaponPriceLabel.text = "150";
            WeaponNameLabel.text = "SHOTGUN";
            LabelRanking.text = "Ranking: 7";
            LabelFiringRate.text = "Rate: 1";
            LabelRange.text = "Range: 150";
            LabelForce.text = "Force: 400";
            LabelDamage.text = "Damage: 500";
            LabelClip.text = "Capacity: 120";
        }
        else if (weaponNumber == 7)
        {
            // Wrap-around: stepping forward past the Shotgun returns to the Assault Rifle at 50.
            weaponNumber = 1;
            WeaponShotgun.enabled = false;
            WeaponAssaultRifle.enabled = true;
            WeaponPriceLabel.text = "50";
            WeaponNameLabel.text = "ASSAULT RIFLE";
            LabelRanking.text = "Ranking: 1";
            LabelFiringRate.text = "Rate: 0.1";
            LabelRange.text = "Range: 100";
            LabelForce.text = "Force: 100";
            LabelDamage.text = "Damage: 100";
            LabelClip.text = "Capacity: 250";
        }
        WeaponNumberLabel.text = weaponNumber.ToString();
    }

    /// <summary>
    /// Connects the game service manager that loadLeaderboardWindow later uses, then loads the
    /// saved crystal balance. If no key exists yet it falls back to 50. That fallback is not saved;
    /// in this class the key is written only after a finished rewarded ad.
    /// </summary>
    void Start()
    {
        Singleton<UM_GameServiceManager>.Instance.Connect();
        if (PlayerPrefs.HasKey("crystalCount"))
        {
            crystalCount = PlayerPrefs.GetInt("crystalCount");
            crystalCountLabel.text = crystalCount.ToString();
        }
        else
        {
            crystalCount = 50;
            crystalCountLabel.text = crystalCount.ToString();
        }
    }

    // Shows a rewarded video ad
    public void ShowRewardedAd()
    {
        // The ad opens only when the "rewardedVideo" placement is ready. Otherwise the call does
        // nothing and the play-video overlay stays open with the weapon buttons still disabled.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The result callback sends the outcome of the ad to HandleShowResult.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Every outcome calls returnFromPlayVideo, so the weapon panel buttons come back whether the
    /// ad finished, was skipped or failed. Only Finished adds crystals. For example, 50 becomes
    /// 100, which is enough for the AK12 or P90 on the next StartGame.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Ek crystal verme işlemi burada olacak.
                crystalCount = crystalCount + 50;
                crystalCountLabel.text = crystalCount.ToString();
                // Saving right away keeps the reward if the scene is left before Start reads the
                // key again.
                PlayerPrefs.SetInt("crystalCount", crystalCount);

                returnFromPlayVideo();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                returnFromPlayVideo();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                returnFromPlayVideo();

                break;
        }
    }

    /// <summary>
    /// Stores the difficulty under the "GameMode" key before the weapon panel fades in.
    /// buttonNormalGame and buttonHardGame do the same with "Normal" and "Hard".
    /// </summary>
    public void buttonEasyGame()
    {
        PlayerPrefs.SetString("GameMode", "Easy");
        switchToWeaponMenu();
    }

    public void buttonNormalGame()
    {
        PlayerPrefs.SetString("GameMode", "Normal");
        switchToWeaponMenu();
    }

    public void buttonHardGame()
    {
        PlayerPrefs.SetString("GameMode", "Hard");
        switchToWeaponMenu();
    }

    /// <summary>
    /// Plays the TweenAlpha on both panels forward. switchToMainMenu plays the same two tweens in
    /// reverse to undo the transition.
    /// </summary>
    void switchToWeaponMenu()
    {
        MainMenuPanel.GetComponent<TweenAlpha>().PlayForward();
        WeaponPanel.GetComponent<TweenAlpha>().PlayForward();
    }

    public void switchToMainMenu()
    {
        WeaponPanel.GetComponent<TweenAlpha>().PlayReverse();
        MainMenuPanel.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Shows the play-video overlay and disables the colliders of the apply, main menu, previous
    /// and next buttons. While the overlay is up the selection can't change and the game can't
    /// start. returnFromPlayVideo restores the same four colliders.
    /// </summary>
    void activatePlayVideo()
    {
        PlayVideoBgGO.SetActive(true);
        APPLYGO.GetComponent<BoxCollider>().enabled = false;
        MainMenuButtonGO.GetComponent<BoxCollider>().enabled = false;
        PreviousWeaponBgGO.GetComponent<BoxCollider>().enabled = false;
        NextWeaponBgGO.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Undoes activatePlayVideo. HandleShowResult calls it for each ad outcome.
    /// </summary>
    public void returnFromPlayVideo()
    {
        PlayVideoBgGO.SetActive(false);
        APPLYGO.GetComponent<BoxCollider>().enabled = true;
        MainMenuButtonGO.GetComponent<BoxCollider>().enabled = true;
        PreviousWeaponBgGO.GetComponent<BoxCollider>().enabled = true;
        NextWeaponBgGO.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Weapon 1 needs no crystals. The others compare crystalCount with the price shown on the
    /// panel: 100 for the AK12 and P90, 150 for the AKM and Shotgun, and 200 for the FAMAS and
    /// M4A1. For example, with 150 crystals the AKM starts the game, while the FAMAS opens the
    /// play-video overlay instead.
    /// </summary>
    public void StartGame()
    {
        // silah seçildikten sonra oyuna geçiş yapılıyor

        if (weaponNumber == 1)
        {
            PlayerPrefs.SetString("Weapon", "ASSAULT RIFLE");
            // WaitAndLoadGameScene writes the "Weapon" key again from weaponNumber, so the value
            // stored here is set a second time before the scene loads.
            StartCoroutine(WaitAndLoadGameScene());
        }
        else if (weaponNumber == 2)
        {
            if (crystalCount < 100)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "AK12");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }
        else if (weaponNumber == 3)
        {
            if (crystalCount < 150)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "AKM");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }
        else if (weaponNumber == 4)
        {
            if (crystalCount < 200)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "FAMAS");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }
        else if (weaponNumber == 5)
        {
            if (crystalCount < 200)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "M4A1");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }
        else if (weaponNumber == 6)
        {
            if (crystalCount < 100)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "P90");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }
        else if (weaponNumber == 7)
        {
            if (crystalCount < 150)
            {
                activatePlayVideo();
            }
            else
            {
                PlayerPrefs.SetString("Weapon", "SHOTGUN");
                StartCoroutine(WaitAndLoadGameScene());
            }
        }



	}

    /// <summary>
    /// Opens the leaderboard UI for leaderBoardId through the game service manager that Start
    /// connected.
    /// </summary>
    public void loadLeaderboardWindow(){
		Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI (leaderBoardId);
	}
    /// <summary>
    /// Writes the weapon name for weaponNumber, starts the loading fill tween and disables every
    /// BoxCollider under the weapon panel so no button can fire during the transition. It then
    /// fades the weapon panel out and the loading panel in, waits two seconds, sets the time scale
    /// to 1 and loads the scene.
    /// </summary>
    IEnumerator WaitAndLoadGameScene()
    {
        // Oyuncu silahı seçip start butonuna basarsa PlayerPrefs'in değeri silah seçeneğine göre değişiyor
        if (weaponNumber == 1)
        {
            PlayerPrefs.SetString("Weapon", "ASSAULT RIFLE");
        }
        else if (weaponNumber == 2)
        {
            PlayerPrefs.SetString("Weapon", "AK12");
        }
        else if (weaponNumber == 3)
        {
            PlayerPrefs.SetString("Weapon", "AKM");
        }
        else if (weaponNumber == 4)
        {
            PlayerPrefs.SetString("Weapon", "FAMAS");
        }
        else if (weaponNumber == 5)
        {
            PlayerPrefs.SetString("Weapon", "M4A1");
        }
        else if (weaponNumber == 6)
        {
            PlayerPrefs.SetString("Weapon", "P90");
        }
        else if (weaponNumber == 7)
        {
            PlayerPrefs.SetString("Weapon", "SHOTGUN");
        }

        weaponPanelColliders = WeaponPanel.GetComponentsInChildren<BoxCollider>();
        loadingFillSprite.GetComponent<TweenFill>().Play();
        foreach(var item in weaponPanelColliders) {
            item.enabled = false;
        }

        WeaponPanel.GetComponent<TweenAlpha>().PlayReverse();
        LoadingPanel.GetComponent<TweenAlpha>().PlayForward();

        // The two-second wait gives the fill and alpha tweens time to play before LoadScene
        // replaces the current scene.
        yield return new WaitForSeconds(2);
        // Sets normal game speed before the next scene starts, whatever value it had before.
        Time.timeScale = 1;
        // Loads the scene at build index 2 in the build settings.
        SceneManager.LoadScene(2);
    }

}
