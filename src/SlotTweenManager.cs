/*
 * Holds the inspector-set curves by tween type. get_curve reads the instance stored in Awake and
 * returns the first curve whose type matches, or null.
 */
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class SlotTweenerType{
	public ETweenType type;
	public AnimationCurve	curve;
}

[System.Reflection.Obfuscation(Exclude = true)]
public class SlotTweenManager : MonoBehaviour {
	static SlotTweenManager instance;
	public SlotTweenerType[] tweeners;

	private void Awake () {
		instance=this;
	}

	public static AnimationCurve get_curve(ETweenType type){
		for(int i=0;i<instance.tweeners.Length;i++){
			if(instance.tweeners[i].type==type){
				return instance.tweeners[i].curve;
			}
		}
		return null;
	}
}
