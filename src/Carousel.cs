/*
 * Snaps a horizontally dragged strip of pages to a page when the drag is released, tweening its
 * local position with a 0.3 s ease-out TweenPosition. Page n rests at x = -pageWidth*(n-1). The
 * page count is read in Start from bookPages on gameController's ViewController, so Start must run
 * before any release.
 */
using UnityEngine;

[System.Serializable]
public class Carousel : MonoBehaviour {
	
	public float pageWidth = 400;
	public GameObject gameController;
	
	/// <summary>
	/// One-based index of the page shown, kept between 1 and maxPage after each release.
	/// </summary>
	private int currentPage = 1;
	private int maxPage;
	private ViewController viewController;
	private TweenPosition tween;
	
	public virtual void Start () {
		viewController = gameController.GetComponent(typeof(ViewController)) as ViewController;
		maxPage = viewController.bookPages.Length;
		
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void OnRelease () {
		// A new tween is added on each release; removeTween destroys that tween when it finishes.
		tween = gameObject.AddComponent(typeof(TweenPosition)) as TweenPosition;
		tween.method = UITweener.Method.EaseOut;
		tween.duration = 0.3f;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "removeTween";
		
		
		tween.from = gameObject.transform.localPosition;
		
		//上限値
		float limitPosRight = Screen.width * 0.25f - pageWidth * (currentPage - 1 );
		//下限値
		float limitPosLeft = Screen.width * -0.25f - pageWidth * (currentPage - 1);
		
		//通常時
		if(
			transform.localPosition.x >  limitPosLeft && 
			transform.localPosition.x <  limitPosRight
		){
			// Example: Screen.width 800, pageWidth 400, page 2 gives limits -600 and -200, so a
			// release anywhere between them snaps back to x = -400.
			tween.to = new Vector3(-pageWidth * (currentPage - 1), 0, transform.localPosition.z);
			
		}else{
			
			//右に行くとき
			if(transform.localPosition.x <  limitPosLeft){
				// Past the left limit moves one page forward; past the right limit moves one page
				// back.
				currentPage++;
				tween.to = new Vector3(-pageWidth * (currentPage - 1), 0, transform.localPosition.z);
			}else if(transform.localPosition.x >  limitPosRight){
				currentPage--;
				tween.to = new Vector3(-pageWidth * (currentPage - 1), 0, transform.localPosition.z);
			}
			
		}
		
		// Stepping off either end is undone here, clamping to the first or last page.
		if(currentPage == 0){
			currentPage = 1;
			tween.to = new Vector3(0,0,0);
		}
		
		if(currentPage == maxPage+1){
			currentPage = maxPage;
			tween.to = new Vector3(-pageWidth * (maxPage - 1), 0, 0);
		}
	}
	
	public virtual void removeTween (TweenPosition finished){
		Destroy(finished);
	}

	public virtual void Main (){}
}
