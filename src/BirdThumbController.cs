/*
 * Shows a bird model as a touch-rotatable thumbnail and loops it through a fixed animation cycle.
 * Start removes the UIButtonMessage and moves the object to layer 16 with tag BirdBookBird. It
 * then places, turns and scales the object by bodySize, reads delta from the ViewController, and
 * starts Action. Action repeats Walk, HabitAction, Tweet and Idle without end.
 */
using UnityEngine;
using System.Collections;
using AnimationOrTween;

[System.Serializable]
public class BirdThumbController : MonoBehaviour
{
    float speed = 0.1f;
    bool isAct = false;
    int rnd;
    float delta;
    AnimationManager am;
    public void Start()
    {

        Destroy( GetComponent<UIButtonMessage>());
        // Read once. Idle and HabitAction add it once per frame until 2, so each lasts 2/delta
        // frames; with delta 0.02 that is 100 frames.
        delta = ((ViewController)(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(ViewController)))).delta;
        gameObject.layer = 16;
        gameObject.name = "BirdThumb";
        transform.FindChild("Body").gameObject.layer = 16;
        gameObject.tag = "BirdBookBird";
        transform.localPosition = new Vector3(0, 160, -200);
        transform.localScale = new Vector3(110, 110, 110);
        transform.localScale = transform.localScale * ((BirdStatus)transform.GetComponent(typeof(BirdStatus))).bodySize;
        transform.localEulerAngles = new Vector3(0, 240, 0);
        

        rnd = UnityEngine.Random.Range(1, 3);
        StartCoroutine("Action");



    }
    public void Update()
    {
    }
    

    public void OnDrag()
    {
        if (Input.touchCount > 0)
        {
            Vector2 touchDelta = Input.GetTouch(0).deltaPosition;
            // Clamps the raw quaternion x and z components, not angles, to ±0.1. This limits tilt
            // while rotation about y stays unclamped.
            transform.Rotate(touchDelta.y * speed * 10, -touchDelta.x * speed * 10, 0, Space.World);
            Quaternion rotation = transform.rotation;
            rotation.x = Mathf.Clamp(rotation.x, -0.1f, 0.1f);
            transform.rotation = rotation;
            rotation = transform.rotation;
            rotation.z = Mathf.Clamp(rotation.z, -0.1f, 0.1f);
            transform.rotation = rotation;

        }
    }
	public IEnumerator Action() {

        while(true){
            yield return StartCoroutine(Walk());
            yield return StartCoroutine(HabitAction());
            yield return StartCoroutine(Tweet());
            yield return StartCoroutine(Idle());
 
        }
	}
    public IEnumerator Idle(){
        animation.wrapMode = WrapMode.Loop;
        StartCoroutine(AnimationExtensions.Play(animation, "Idle", false, () => Debug.Log("onComplete")));
        float t = 0;
        while (t < 2)
        {
            t += delta;
            yield return null;
        }

        yield return null;

    }
    public IEnumerator Walk(){
    
        animation.wrapMode = WrapMode.Once;
		// The loop advances only through the completion callback, so Walk plays exactly three
		// times.
		for(int i =0; i < 3;)yield return StartCoroutine(AnimationExtensions.Play(animation, "Walk", false, () => { i++; }));
            yield return null;
    }
    public IEnumerator HabitAction(){
        animation.wrapMode = WrapMode.Once;
        string action;
        // Picks HabitAction2 half the time, but only when that clip exists.
        if( UnityEngine.Random.Range(0,2)==0 &&  animation.GetClip("HabitAction2")) action = "HabitAction2";
        else action = "HabitAction";
        StartCoroutine(AnimationExtensions.Play(animation, action, false, () => Debug.Log("onComplete")));

        float t = 0;
        while (t < 2)
        {
            t += delta;
            yield return null;
        }

        yield return null;
    }
	public IEnumerator Tweet() 
	{
        // Birds without a Tweet clip skip straight on to Idle.
        if(animation.GetClip("Tweet")==null) yield break;
        animation.wrapMode = WrapMode.Once;
			for(int i =0; i < 3;)yield return StartCoroutine(AnimationExtensions.Play(animation, "Tweet", false, () => { i++; }));
        yield return null;
	}

}
