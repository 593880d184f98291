/*
 * Drives a button that slides a boost panel in and out and spends crystals on a boost. A click
 * creates the panel off-screen and tweens it in. Only when that tween ends does canHidePanel
 * become true and the panel's buttons send their messages here. A later click or a pick tweens the
 * panel back and destroys it. While the player's boost counter is above zero the button is greyed
 * and its collider is off.
 */
using UnityEngine;

public class SlotBoostButton : MonoBehaviour {
	public BoxCollider m_collider;
	public UISprite spriteBg;
	public UISprite spriteIco;
	public UILabel labelBoost;

	public GameObject boostPanel;
	private GameObject boost_panel;
	private bool canHidePanel=false;
	/// <summary>
	/// The panel's x moves from -1050 to -480 over 0.4 seconds; y and z stay fixed.
	/// </summary>
	private Vector3 start_position=new Vector3(-1050, 186, -5);
	private Vector3 finish_position=new Vector3(-480, 186, -5);

	private void Awake () {
		Player.onBoostChanged+=OnBoostCountChanged;
		if(World.player.get_boost_counter()>0)
		{
			SetButtonEnable(false);
		}
	}

	void OnBoostCountChanged(){
		if(World.player.get_boost_counter()>0)
		{
			SetButtonEnable(false);
		}
	}

	void SetButtonEnable(bool _enable){
		m_collider.enabled=_enable;
		spriteIco.color=_enable ? Color.white : Color.gray;
		labelBoost.color=_enable ? Color.white : Color.gray;
	}

	void OnClick(){
		if(World.player.get_boost_counter()>0)
		{
			return;
		}

		// While the show tween runs, a click does nothing, because HidePanel needs canHidePanel.
		if(boost_panel==null){
			ShowPanel();
		}
		else{
			HidePanel();
		}
	}

	void ShowPanel(){
		if(canHidePanel){
			return;
		}
		boost_panel=Instantiate(boostPanel) as GameObject;
		boost_panel.transform.parent=transform.parent;
		boost_panel.transform.localScale=Vector3.one;
		boost_panel.transform.localPosition=start_position;
		TweenPosition tw=TweenPosition.Begin(boost_panel, 0.4f, finish_position);
		tw.eventReceiver=gameObject;
		tw.callWhenFinished="OnShowPanel";
	}
	void OnShowPanel(){
		SetEventReciever(true);
		canHidePanel=true;

	}

	void SetEventReciever(bool _set){
		UIButtonMessage[] buttons=boost_panel.GetComponentsInChildren<UIButtonMessage>();
		for(int i=0;i<buttons.Length;i++){
			buttons[i].target=_set ? gameObject : null;
		}
	}

	void HidePanel(){
		if(!canHidePanel){
			return;
		}
		TweenPosition tw=TweenPosition.Begin(boost_panel, 0.4f, start_position);
		tw.eventReceiver=gameObject;
		tw.callWhenFinished="OnHidePanel";
	}

	void OnHidePanel(){
		Destroy(boost_panel);
		canHidePanel=false;
	}



	void on_boost(GameObject go){
		UIButtonMessage button=go.GetComponent<UIButtonMessage>();
		// The gem price comes from the pressed button's int_parametr.
		int gems_for_boost=button.int_parametr;
		// The buttons are detached first so they send nothing more while the panel slides out.
		SetEventReciever(false);
		HidePanel();
		// With too few crystals, for example 30 against a price of 50, the purchase window opens
		// instead.
		if(World.player.get_crystals_count() < gems_for_boost){
			ShowBuyCrystalsWindow();
		}
		else{
			AddBoost(gems_for_boost);
		}
	}


	void ShowBuyCrystalsWindow(){
		WindowManager.show_window(EGameWindow.wnd_add_gems, null, null);
	}
	void AddBoost(int counter){
		World.player.update_crystals_count(-counter);
		World.player.set_boost_counter(counter);
	}

	private void OnDestroy(){
		Player.onBoostChanged-=OnBoostCountChanged;
	}
}
