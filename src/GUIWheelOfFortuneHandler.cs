/*
 * Runs a prize wheel. OnGoClick calls WheelGo, which picks the prize first and then tweens the
 * wheel's z-angle to an end angle derived from that prize. ShowResult then credits the player and
 * opens a win window. Start fills win_dic with the amount for each prize, some of them random, and
 * Replay reruns Start so a later spin gets fresh amounts. FortuneWheelHandler lets the wheel be
 * dragged and records the drag direction in leftRotate. FortuneArrowHandler reads leftRotate to
 * tilt the pointer against the barriers it touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal class FortuneArrowHandler : MonoBehaviour
	{
		public FortuneWheelHandler fortuneWheelHandler;

		/// <summary>
		/// While a barrier stays in the trigger, the arrow bends only if the barrier is on the side
		/// the wheel turns toward in screen x: at or left of the arrow for a left turn, at or right
		/// of it otherwise.
		/// </summary>
		void OnTriggerStay(Collider other)
		{
			Vector3 posArrow = Camera.mainCamera.WorldToScreenPoint(transform.position);
			Vector3 posBarrier = Camera.mainCamera.WorldToScreenPoint(other.transform.position);
			if(fortuneWheelHandler.leftRotate)
			{
				if(posBarrier.x <= posArrow.x)
				{
					// Vector2.Angle is unsigned, 0 to 180, so the branch supplies the sign: a
					// barrier straight below gives 0, and one level beside the arrow gives 90,
					// which is set as -90 on a left turn and 90 on a right turn.
					float angl = Vector2.Angle(Vector3.down, Vector3.Normalize(other.transform.position - transform.position));
					transform.localEulerAngles = new Vector3(0, 0, -angl);
				}
			}
			else
			{
				if(posBarrier.x >= posArrow.x)
				{
					float angl = Vector2.Angle(Vector3.down, Vector3.Normalize(other.transform.position - transform.position));
					transform.localEulerAngles = new Vector3(0, 0, angl);
				}
			}
		}
		/// <summary>
		/// When contact ends, a click plays and the arrow tweens back to rest in 0.1 s. Its start
		/// is forced to 42 degrees on the leftRotate side, so every snap-back begins from the same
		/// tilt.
		/// </summary>
		void OnTriggerExit(Collider other)
		{
			SoundManager.PlayFX ("wheel_click", false, 0.94f, 1.0f);
			TweenRotation rotation = TweenRotation.Begin(this.gameObject, 0.1f, Quaternion.identity);
			rotation.from = new Vector3(0, 0, fortuneWheelHandler.leftRotate ? -42 : 42);
		}
	}

	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	public class FortuneWheelHandler : MonoBehaviour {
		public GUIWheelOfFortuneHandler GUIFortuneHandler;
		private bool _rotateProcess;
		float startAngle = 0f;
		internal BoxCollider _BoxCollider;
		float deltaTime = 0;
		float angl = 0;
		/// <summary>
		/// Set on each accepted drag from the sign of the horizontal delta, true for a move to the
		/// left, and read by FortuneArrowHandler to pick its tilt side.
		/// </summary>
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		public bool leftRotate;

		private bool rotateProcess
		{
			get{return _rotateProcess;}
			set{_rotateProcess = value;
			}
		}
		void Awake()
		{
			_BoxCollider = gameObject.transform.GetComponent<BoxCollider>();
			_BoxCollider.isTrigger = false;
			angl = transform.localEulerAngles.z;
		}
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		private void OnDrag(Vector2 delta)
		{
			if(!rotateProcess)
				return;
			Vector3 pos;
			// The touch is converted to world space and divided by a fixed scale before it is
			// compared with the wheel's localPosition; touches below y 0 are ignored.
			pos = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) / 0.004166667f;
			if(pos.y < 0)
				return;
			leftRotate = (delta.x < 0);
			// The angle from the pointer to the wheel center is unsigned, so the height test sets
			// its sign: a pointer directly left of center gives 0, and one directly above gives
			// 90, making z startAngle - 90.
			float angle = Vector2.Angle(Vector3.right, (transform.localPosition - pos).normalized);
			Vector3 r = transform.localEulerAngles;
			if (pos.y > transform.localPosition.y)
				r.z = startAngle - angle;
			else
				r.z = startAngle + angle;
			transform.localEulerAngles = r;
		}
	}

	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	public class GUIWheelOfFortuneHandler : MonoBehaviour
	{
		[SerializeField]
		private WheelWinManager m_WinMngr;
		private WheelWinExt m_ext_win;
		
		
		public Transform wheel;
		public static float maxTime = 3.0F;
		public FortuneWheelHandler wheelHandler;
		public GameObject buttonPush;
		float speed;
		float oneWheel;
		public static bool IsActive = false;
		private WheelOfFortuneData wheelOfFortuneData;
		public static bool wheelIsStarted = false;
		
		private static GUIWheelOfFortuneHandler instance;
		/// <summary>
		/// When true, ShowResult keeps the player's stored wheel purchase bonus instead of clearing
		/// it to 0.
		/// </summary>
		private bool isReplay =  false;
		private int wheel_purchase_bonus;
		private Dictionary<string, object> result = new Dictionary<string,object>();
		private Dictionary<WheelWin,int> win_dic = new Dictionary<WheelWin, int>();
		
		/// <summary>
		/// Re-enables the push button and the wheel collider, marks the round as a replay and
		/// reruns Start to roll new amounts; it does nothing before an instance has run Awake.
		/// </summary>
		public static void Replay(){
			if(instance != null)
			{
				instance.EnableButton (true);
				instance.isReplay = true;
				instance.wheelHandler._BoxCollider.enabled = true;
				instance.Start ();
			}
		}
		
		void Start() 
		{
			OnGetWheelData(wheelOfFortuneData, null);

			// A new dictionary is needed because Replay runs Start again, and Add throws on a key
			// that already exists.
			win_dic = new Dictionary<WheelWin,int>();
			win_dic.Add(WheelWin.bonus, 30 );
			win_dic.Add(WheelWin.wild, 30 );
			win_dic.Add(WheelWin.scatter, 30 );
			win_dic.Add(WheelWin.crystals, 10 );

			// Integer Random.Range excludes the upper bound, giving 0..99. So 70 of 100 draws give
			// extra_pack and the rest give discount.
			m_ext_win = UnityEngine.Random.Range(0, 100) < 70?WheelWinExt.extra_pack:WheelWinExt.discount;
			int extAmount = 10;
			if(m_ext_win == WheelWinExt.discount)
			{
				// Integer Random.Range(1,4) gives 1 to 3, so a discount is 50, 100 or 150, while
				// extra_pack stays at 10.
				extAmount = UnityEngine.Random.Range(1,4) * 50;
			}
			win_dic.Add (WheelWin.magic_box, extAmount);

			float coins = World.player.get_bonus_coins();
			// Draws 0, 1 or 2 for a multiplier of 0.5, 1 or 2. With 75 bonus coins and a draw of
			// 0, the treasury prize is 37, since the cast truncates 37.5.
			int value = UnityEngine.Random.Range(0, 3);
			float multiplier = 1.0f;
			
			if(value == 0)
				multiplier = 0.5f;
			if(value == 2)
				multiplier = 2.0f;
			
			win_dic.Add (WheelWin.treasury, (int)(coins * multiplier));

			m_WinMngr.Init(win_dic, m_ext_win);
		}
		
		void Awake()
		{
			instance = this;
			wheelIsStarted = false;
			IsActive = true;
			
			wheelOfFortuneData = new WheelOfFortuneData();
		}
		
		void OnDestroy()
		{
			IsActive = false;
			wheelIsStarted = false;
		}
		
		private void OnGetWheelData(object sender, System.EventArgs e)
		{
			if(this == null || sender == null)
				return;
			wheelOfFortuneData = (WheelOfFortuneData) sender;
			wheelHandler._BoxCollider.enabled = true;
		}
		
		public void EnableButton(bool enable)
		{
			Collider box = buttonPush.GetComponent<BoxCollider>();
			box.enabled = enable;
		}
		
		internal void WheelGo() 
		{
			WheelResult ();
			SoundManager.PlayFX("wheel_fortune_spin");
			EnableButton(false);
			
			currentAngle = wheel.localEulerAngles.z;
			float randOffset = UnityEngine.Random.Range(-24f, 24f);
			// The target is two full turns plus 60 degrees per WheelWin step plus up to 24 either
			// way. A prize with value 3 and an offset of -10 ends at 720 + 180 - 10 = 890 degrees.
			randOffset = 720.0f + ((int)rez) * 60.0f + randOffset;
			
			TweenValue t = TweenValue.Begin (this.gameObject, maxTime, randOffset );
			t.duration = maxTime;
			t.from = currentAngle;
			t.method = UITweener.Method.EaseOut;
			t.target = transform;
			t.customFunction = "SetValue";
			
			t.eventReceiver = this.gameObject;
			t.callWhenFinished = "OnRotationFinish";
		}
		
		//crystal - 16
		//treasury - 16
		//bonus - 16
		//wild - 16
		//scatter - 16
		//magic box - 20
		private WheelWin GetWinByChance(int val) {
			WheelWin rez = WheelWin.magic_box;
			if (val < 16)
				rez = WheelWin.crystals;
			else if (val < 32)
				rez = WheelWin.treasury;
			else if (val < 48)
				rez = WheelWin.bonus;
			else if (val < 64)
				rez = WheelWin.wild;
			else if (val < 80)
				rez = WheelWin.scatter;
			
			return rez;
		}
		
		private void WheelResult()
		{
			Dictionary<string, object> save_result = new Dictionary<string, object>();
			// Integer Random.Range(0, 100) yields 0 to 99, so each band in GetWinByChance is its
			// share out of 100; for example, a draw of 50 gives wild.
			int win_key = (int)GetWinByChance (UnityEngine.Random.Range(0, 100));
			
			save_result.Add("key", win_key);
			rez = (WheelWin)win_key;
			
		}
		
		private void OnGetWheelResult(object sender, System.EventArgs e)
		{
			if(this == null || sender == null)
				return;
			if (!(sender is Dictionary<string, object>))
				return;
			
			result = (Dictionary<string, object>)sender;
		}
		
		void OnGoClick()
		{
			WheelGo();
		}
		
		private WheelWin rez = WheelWin.bonus;

		float currentWheelAngle = 0;
		float currentAngle = 0;
		
		private void SetValue(float val)
		{
			wheel.localEulerAngles = new Vector3(0, 0, val);
		}
		
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		private void OnRotationFinish()
		{
			SoundManager.StopFX("wheel_fortune_spin");
			// This second tween is used for its finish callback, which puts a 0.8 s pause between
			// the stop and ShowResult.
			TweenValue t = TweenValue.Begin (this.gameObject, 0.8F, 10);
			t.target = null;
			t.eventReceiver = this.gameObject;
			t.callWhenFinished = "ShowResult";
		}

		private bool leftRotate = true;

		public WindowBase window;

		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		private void ShowResult()
		{
			bool show_win_window = true;
			if(result.ContainsKey("result") && result["result"] is bool)
			{
				show_win_window = (bool)result["result"];
			}
			
			if(Utils.debug) Debug.Log("RESULT = " + rez);
			Dictionary<string, string> lWindowInit = new Dictionary<string, string>();
			// The indexer throws for a missing key, but Start adds all six prizes before any spin,
			// so rez is found.
			int win_value = win_dic[rez];
			
			if(!isReplay)
				World.player.set_wheel_purchase_bonus(0);
			
			switch (rez) {
			case WheelWin.bonus:
				lWindowInit.Add("anim", "bonus");
				World.player.update_extra_bonus_count(win_value);
				lWindowInit.Add("text", "+ " + win_value.ToString());
				break;
			case WheelWin.crystals:
				lWindowInit.Add("texture", "wheel_crystal");
				lWindowInit.Add("text", "+ " + win_value.ToString());
				World.player.update_crystals_count(win_value);
				break;
			case WheelWin.magic_box:
				lWindowInit.Add("texture", "wheel_gift");
				lWindowInit.Add("text", WheelWinManager.GetWinText(win_value.ToString(), m_ext_win));
				// A magic_box discount stores its amount for OnClose to apply again; an extra_pack
				// gives the same amount to the scatter, bonus and wild counts.
				switch(m_ext_win)
				{
				case WheelWinExt.discount:
					wheel_purchase_bonus = win_value;
					World.player.set_wheel_purchase_bonus(win_value);
					break;
				case WheelWinExt.extra_pack:
					World.player.update_extra_scatter_count(win_value);
					World.player.update_extra_bonus_count(win_value);
					World.player.update_extra_wild_count(win_value);
					break;
				}
				break;
			case WheelWin.scatter:
				lWindowInit.Add("anim", "scatter");
				lWindowInit.Add("text", "+ " + win_value.ToString());
				World.player.update_extra_scatter_count(win_value);
				break;
			case WheelWin.treasury:
				lWindowInit.Add("texture", "wheel_gold");
				lWindowInit.Add("text", "+ " + win_value.ToString() + " " + Localization.instance.Get("lbl_coins"));
				World.player.update_monets(win_value);
				break;
			case WheelWin.wild:
				lWindowInit.Add("anim", "wild");
				lWindowInit.Add("text", "+ " + win_value.ToString());
				World.player.update_extra_wild_count(win_value);
				break;
			}
			WindowManager.show_modal_window(EGameWindow.wnd_win_wheel_fortune, lWindowInit, OnClose);
		}

		private void OnClose(WindowData sender)
		{
			// On true, the saved discount, which is 0 unless this instance won one, is set again
			// and the wheel window is hidden.
			if((bool)sender.returnParametrs)
			{
				World.player.set_wheel_purchase_bonus(wheel_purchase_bonus); 
				window.hide();
			}
		}
	}
