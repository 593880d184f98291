/*
 * Shows one screen at a time. load_screen destroys the current screen object, instantiates the
 * bundle prefab named after the screen under anchor, and passes the parameter to its ScreenBase.
 * Every static member goes through the instance set in Awake, so this object must exist before any
 * call; it survives scene loads. Update sends the Escape key to the open windows if there are any,
 * else to the current screen.
 */
using UnityEngine;

[System.Reflection.Obfuscation(Exclude = true)]
public class ScreenManager : MonoBehaviour {
	public delegate void EventScreen(EScreen screen);

	public static event EventScreen OnScreenIsLoaded;
	internal static void 	ScreenIsLoaded(EScreen screen){
		if(OnScreenIsLoaded!=null){
			OnScreenIsLoaded(screen);
		}
	}
	private static ScreenManager instance=null;

	private GameObject current_prefab;
	private ScreenBase current_screen;
	public 	Transform anchor;
	public 	UIRoot 	root;

	private void Awake () {
		instance=this;
		DontDestroyOnLoad(gameObject);
	}

	public static UIRoot get_root(){
		return instance.root;
	}

	public static ScreenBase get_current_screen(){
		return instance.current_screen;
	}

	public static GameObject get_current_screen_object(){
		return instance.current_prefab;
	}


	public static void load_screen(EScreen screen, bool with_confirm){
		load_screen(screen, null, with_confirm);
	}
	public static void load_screen(EScreen screen){
		load_screen(screen, null, false);
	}

	public static void load_screen(EScreen screen, object parametr, bool with_confirm=false){
		// Asking for the screen already shown does nothing, so its state is not reset.
		if(instance.current_screen==null || instance.current_screen.GetScreenType()!=screen){

			// With confirmation, the current screen can veto the change through CanCloseScreen,
			// and nothing is torn down.
			if(with_confirm && instance.current_screen!=null){
				if(instance.current_screen.CanCloseScreen()==false){
					return;
				}
			}

			Transition.Set(true);

			GameObject.Destroy(instance.current_prefab);
			// The prefab name is the enum member's name; a null result from an unloaded bundle
			// reaches Instantiate.
			GameObject prefab=ResourcesManager.instance.LoadPrefab(screen.ToString());
			instance.current_prefab=GameObject.Instantiate(prefab) as GameObject;
			instance.current_prefab.name=screen.ToString();
			instance.current_prefab.transform.parent=instance.anchor;
			instance.current_prefab.transform.localScale=Vector3.one;
			instance.current_prefab.transform.localPosition=Vector3.zero;

			instance.current_screen=instance.current_prefab.GetComponent<ScreenBase>();
			if(instance.current_screen!=null){
				instance.current_screen.Init(parametr);
			}

			GoogleAnalytics.ScreenIsLoaded();
			NotificationUtils.RemoveNotification();
		}
	}

	private void Update(){
		// Escape is ignored while a transition is active.
		if(Input.GetKeyUp(KeyCode.Escape) && !Transition.isActive() && current_screen!=null){
			if(WindowManager.count_window_in_list()>0){
				WindowManager.press_back();
			}
			else{
				current_screen.OnBack();
			}
		}
	}
}
