/*
 * Keeps the top-bar star, gold and diamond counters in step with DataController, and opens the
 * shop's gold or diamond tab from the bar's buttons. Each button plays the click sound and hides
 * whichever menu DataController names as current before showing the shop tab. The static instance
 * is set in Awake so other scripts can reach the bar.
 */
using System;
using DG.Tweening;
using SytaDex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EVROVIA.TD;

public class GoldTabController : MonoBehaviour
{
	public TextMeshProUGUI StarsText;
	public TextMeshProUGUI GoldText;
	public TextMeshProUGUI DiamondText;
	
	public TransitionalObject GoldTab;

	public static GoldTabController instance;
	
	protected void Awake()
	{
		instance = this; 
	}
	
	public void Show()
	{
		GoldTab.TriggerTransition();
	}

	public void Hide()
	{
		GoldTab.TriggerFadeOut();
	}

	public void GoldButtonClick()
	{
		SoundManager.Instance.PlayNormalClick();
		HideCurrentMenuScene();
		newShop.instance.ShowGoldTab();
	}
	public void DiamondButtonClick()
	{
		SoundManager.Instance.PlayNormalClick();
		HideCurrentMenuScene();
		newShop.instance.ShowDiamondTab();
	}
	/// <summary>
	/// Only the five listed scenes are handled, and for any other CurrentMenuScene nothing is
	/// hidden. Leaving the confirm scene also hides the skip-wave panel.
	/// </summary>
	private void HideCurrentMenuScene()
	{
		Debug.Log("HideCurrentMenuScene: "+DataController.Instance().CurrentMenuScene);
		if (DataController.Instance().CurrentMenuScene == DataController.MenuScene.mapSelect)
		{
			MapSelectController.instance.Hide();
		}
		else if (DataController.Instance().CurrentMenuScene == DataController.MenuScene.confirm)
		{
			newConfirm.instance.Hide();
			SkipWaveManager.instance.HideSkipWave();
		}
		else if (DataController.Instance().CurrentMenuScene == DataController.MenuScene.shop)
		{
			newShop.instance.Hide();
		}
		else if (DataController.Instance().CurrentMenuScene == DataController.MenuScene.upgrade)
		{
			newUpgrade.instance.Hide();
		}else if (DataController.Instance().CurrentMenuScene == DataController.MenuScene.achievement)
		{
			newAchievementController.instance.Hide();
		}

	}

	public void UpdateResource()
	{
		var dm = DataController.Instance();
		// Int32.Parse throws if a label's current text is not a plain integer, so the gold and
		// diamond labels must hold digits only before a stepper starts from them.
		GoldText.GetComponent<TextStepper>().PlayStepper(Int32.Parse(GoldText.text),dm._UserData.GoldCount,1f);
		DiamondText.GetComponent<TextStepper>().PlayStepper(Int32.Parse(DiamondText.text),dm._UserData.DiamondCount,1f);
		
		// The star total sums StarPass over unlocked maps and unlocked bonus maps against a fixed
		// cap of 40; for example, maps with 3, 2 and 3 stars plus a bonus with 1 give "9/40".
		int MaxStars = 40;
		
		var starPass = 0 ;
		
		for (int i = 0; i < dm._ListMapDataUnlocked.Count; i++)
		{
			starPass += dm._ListMapDataUnlocked[i].StarPass;
		}
		
		for (int i = 0; i < dm._ListMapBonusUnlocked.Count; i++)
		{
			starPass += dm._ListMapBonusUnlocked[i].StarPass;
		}
		StarsText.text = starPass.ToString()  + "/" + MaxStars.ToString()  ;
	}
	
	
	public void UpdateGoldResource()
	{
		var dm = DataController.Instance();
		GoldText.GetComponent<TextStepper>().PlayStepper(Int32.Parse(GoldText.text),dm._UserData.GoldCount,1f);
	}
	
	public void UpdateDiamondResource()
	{
		var dm = DataController.Instance();
		DiamondText.GetComponent<TextStepper>().PlayStepper(Int32.Parse(DiamondText.text),dm._UserData.DiamondCount,1f);
	}
}
