/*
 * Scales a transform along a curve. Begin adds the component and picks the curve, and Start takes
 * the latest key time as the length. Each Update sets the scale to from times the curve value at
 * the elapsed time. Once that time reaches the length and both a receiver and a function name are
 * set, it sends the message and removes itself.
 */
using UnityEngine;
using System.Reflection;

[System.Reflection.Obfuscation(Exclude = true)]
public class SlotTweenScale : MonoBehaviour {
	public 	Vector3 		from;
	public 	AnimationCurve 	curve;
	public	float 		time=0;
	public	float 		start_time=0;
	public 	float		time_length=0;
	public 	Transform target;

	public 	GameObject 	eventReciever;
	public 	string 		functionName;

	void Start () {
		foreach(Keyframe k in curve.keys){
			if(k.time > time_length){
				time_length=k.time;
			}
		}
	}
	
	void Update () {
		time+=Time.time-start_time;
		start_time=Time.time;

		target.localScale=from * curve.Evaluate( time );

		if(time >= time_length && eventReciever!=null && !string.IsNullOrEmpty(functionName)){
			eventReciever.SendMessage( functionName, SendMessageOptions.DontRequireReceiver );
			Destroy(this);
		}
	}

	public static SlotTweenScale Begin(GameObject go, ETweenType tweenType, Vector3 from){
		if(go==null) return null;
		SlotTweenScale tween=go.AddComponent<SlotTweenScale>();
		tween.target=go.transform;
		tween.from=from;
		// A type with no curve in the manager ends at once at from.
		tween.curve=SlotTweenManager.get_curve(tweenType) ?? new AnimationCurve(new Keyframe(0, 1));
		tween.time=0;
		tween.start_time=Time.time;
		return tween;
	}
}
