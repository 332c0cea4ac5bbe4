/*
 * Runs a horizontal carousel of book pages. While the view state is "Book", a one-finger drag
 * moves this transform and shows the neighbouring page, and releasing the finger lets Carousel
 * snap to the nearest page. The indicator and arrow buttons call Scroll to jump straight to a
 * page. Both paths add a TweenPosition whose finish callback, removeTween, destroys it, updates
 * the indicator colliders and arrow buttons, and clears isScroll. currentPage counts from 1 while
 * bookPages and indicateButtons are indexed from 0, so page n rests at x = -pageWidth*(n-1).
 */
using UnityEngine;
using System;

[Serializable]
public class OnSwipe : MonoBehaviour {
   private float pageWidth;
   public GameObject gameController;
   public GameObject indicator;
   private GameObject[] indicateButtons;
   private GameObject[] bookPages;
   /// <summary>
   /// Counts from 1. Index currentPage-1 is the current page in bookPages and indicateButtons.
   /// </summary>
   private int currentPage = 1;
   private int maxPage;
   private ViewController viewController;
   private TweenPosition tween;
   private float oldX;
   private float defX;
   private int oldPage = 1;
   public bool isSwipe = false;
   public bool isScroll = false;
   public GameObject buttonRight;
   public GameObject buttonLeft;

   public virtual void Start () {
   	viewController = (ViewController)gameController.GetComponent(typeof(ViewController));
   	pageWidth = Screen.width ;
   	bookPages = viewController.getBookPages();
   	var gc = (GameController)gameController.GetComponent(typeof(GameController));
   	if(gc.getEnding() == 0){
   		// When the ending is 0, one page is dropped for every 8 extra birds, rounding up. For
   		// example, 10 pages and 9 extra birds give ceil(9/8)=2, so maxPage is 8.
   		maxPage = (int)(viewController.bookPages.Length - Mathf.Ceil((float)viewController.getExtraBirdNum() / 8));
   	}else{
   		maxPage = viewController.bookPages.Length;
   	}
   }
   
   public virtual void Update () {
   	onSwipe();
   }
   
	public virtual void setMaxPage(int max){
		maxPage = max;
		buttonRight.SetActive(true);
	}
	public virtual int getCurrentPage(){ return currentPage; }
	public virtual void setIndicateButtons (GameObject[] buttons){ indicateButtons = buttons; }


	public virtual void onSwipe () {
		if(viewController.getViewState() != "Book") return;
		if (Input.touchCount <= 0) return;
		Touch t = Input.GetTouch(0);
		
		if (t.phase == TouchPhase.Began) {
			oldX = t.position.x;
		}
		if (t.phase == TouchPhase.Moved) {
			// defX is positive when the finger moved left. Subtracting it from x makes the content
			// follow the finger, so the next page (index currentPage) is shown; on a right move
			// the previous page (index currentPage-2) is shown.
			defX = oldX - t.position.x;
			if(this.IsSwipe()){
				isSwipe = true;
				Vector3 position = transform.localPosition;
				position.x -= defX;
				transform.localPosition = position;
				if(defX > 0){
					if(currentPage < maxPage){
						bookPages[currentPage].SetActive(true);
					}
				}else{
					if(currentPage-2 >= 0){
						bookPages[currentPage-2].SetActive(true);
					}
				}

			}
			// oldX is reset on each Moved frame, so defX is a per-frame delta and the IsSwipe
			// threshold applies to each frame separately.
			oldX = t.position.x;
		}
		if (t.phase == TouchPhase.Ended) {
			// This also runs for a plain tap, which snaps the pages back to the current page's
			// resting position.
			this.Carousel();
			isSwipe = false;
		}
	}
	
	public virtual void Carousel () {
		// While a button-driven Scroll tween is running, a swipe release does not start a second
		// tween.
		if(isScroll == true) return;
		oldPage = currentPage;
		tween = (TweenPosition)gameObject.AddComponent(typeof(TweenPosition));
		tween.method = UITweener.Method.EaseInOut;
		tween.duration = 0.1f;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "removeTween";
		
		tween.from = transform.localPosition;
		// The thresholds sit a quarter screen either side of the current page's resting x. For
		// example, with width 800 on page 2 the resting x is -800, judgeRight is -600 and
		// judgeLeft is -1000; x = -1050 advances to page 3 and targets -1600.
		float judgeRight = Screen.width*0.25f - pageWidth*(currentPage-1);
		float judgeLeft = Screen.width*-0.25f - pageWidth*(currentPage-1);
		if(transform.localPosition.x > judgeLeft && transform.localPosition.x < judgeRight){
			tween.to = new Vector3(-pageWidth*(currentPage-1), 0, transform.localPosition.z);
		}else if(transform.localPosition.x < judgeLeft){
			currentPage++;
			tween.to = new Vector3(-pageWidth*(currentPage-1), 0, transform.localPosition.z);
		}else if(transform.localPosition.x > judgeRight){
			currentPage--;
			tween.to = new Vector3(-pageWidth*(currentPage-1), 0, transform.localPosition.z);
		}
		// Overshooting past the first or last page clamps currentPage back and retargets that
		// page's resting x.
		if(currentPage == 0){
			currentPage = 1;
			tween.to = Vector3.zero;
		}
		if(currentPage == maxPage+1){
			currentPage = maxPage;
			tween.to = new Vector3(-pageWidth*(maxPage-1), 0 ,0);
		}
	}
	
	/// <summary>
	/// Counts as a swipe only when the finger moved more than 8 pixels this frame (8 squared is
	/// 64).
	/// </summary>
	public virtual bool IsSwipe () { return defX*defX > 64; }
	
	public virtual void removeTween () {
		Destroy(tween);
		foreach (Transform child in indicator.transform) {
			((BoxCollider)child.GetComponent(typeof(BoxCollider))).enabled = true; //set true previous clicked indicator.
			child.gameObject.SetActive (false);
			child.gameObject.SetActive (true);
		}
		((BoxCollider)indicateButtons[currentPage-1].GetComponent(typeof(BoxCollider))).enabled = false;
		indicateButtons[currentPage-1].SetActive(false);
		indicateButtons[currentPage-1].SetActive(true);
		// The right arrow is hidden on the last page and the left arrow on the first.
		if(currentPage >= maxPage){
			buttonRight.SetActive(false);
		}else{
			buttonRight.SetActive(true);
		}
		if(currentPage <= 1){
			buttonLeft.SetActive(false);
		}else{
			buttonLeft.SetActive(true);
		}
		isScroll = false;
		// Releases assets no longer referenced after the page change.
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void OnClickIndicator(GameObject e){
		((BoxCollider)e.transform.GetComponent(typeof(BoxCollider))).enabled = false;
		// The name needs a number after the first '_', which is read as a 0-based page index. A
		// name such as "x_2" scrolls to page 3.
		var btnName = e.name.Split('_');
		isScroll = true;
		Scroll(int.Parse(btnName[1]));
	}
	
	public virtual void OnClickRightButton(GameObject e){
		isScroll = true;
		// Scroll takes a 0-based index, so currentPage (counting from 1) means the next page and
		// currentPage-2 means the previous one.
		Scroll(currentPage);
	}
	
	public virtual void OnClickLeftButton(GameObject e){
		isScroll = true;
		Scroll(currentPage-2);
	}
	
	public virtual void Scroll (int p) {
		oldPage = currentPage;
		tween = (TweenPosition)gameObject.AddComponent(typeof(TweenPosition));
		tween.method = UITweener.Method.EaseInOut;
		tween.duration = 0.2f;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "removeTween";

		tween.from = transform.localPosition;
		if(currentPage < p+1){
			currentPage = p+1;
			tween.to = new Vector3(-pageWidth*(p), 0, transform.localPosition.z);
		}else if(currentPage > p+1){
			currentPage = p+1;
			tween.to = new Vector3(-pageWidth*(p), 0, transform.localPosition.z);
		}
		// The target page is activated before the tween starts, so it is visible while the content
		// slides in.
		bookPages[p].SetActive(true);
	}
}
