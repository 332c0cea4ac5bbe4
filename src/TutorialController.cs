/*
 * Runs the scripted in-game tutorial, plus an ending and an added-options talk, as dialogue lines
 * shown one at a time in a speech label. Each call to Speech picks a script by mode, shows the
 * line at the shared counter cnt, then advances it. At certain counter values a coroutine points
 * an arrow at a button, unlocks only that button, and waits for panels to open and close before
 * showing the next line. StartTutorial must run first, because it sets mode, fetches the label and
 * disables the game's buttons. buttonFree gives every button back when a script runs out of lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Shown by StartTutorial after a 20-frame wait and hidden again by buttonFree; its parent also
	/// takes the arrow back after the bird book step.
	/// </summary>
	public	GameObject		tutorialPanel;
	public	GameObject		speechLabel;

	public	BoxCollider		birdBookButton;
	public	BoxCollider		trophyButton;
	public	BoxCollider		itemShopButton;
	public	BoxCollider		feedButton;
	/// <summary>
	/// Its collider is enlarged in StartTutorial. The step coroutines hide and show its object to
	/// block or allow moving on to the next line.
	/// </summary>
	public	BoxCollider		nextButton;
	public	BoxCollider		mixButton;
	public	BoxCollider		optionButton;

	/// <summary>
	/// Disabled for the whole tutorial and enabled again only in buttonFree.
	/// </summary>
	public	BoxCollider[]	snsButtons;

	/// <summary>
	/// One pointer reused by every step; several steps move it relative to where the previous step
	/// left it.
	/// </summary>
	public	GameObject		arrow;
	public	GameObject		shake;

	public	GameObject		birdsFolder;
	/// <summary>
	/// Set by spawnBird. Update follows it, and shakeExp waits for it to be destroyed.
	/// </summary>
	public	GameObject		bird;
	public	GameObject		spawnPoint;
	/// <summary>
	/// Six slots handed to BirdNameListUpdate; spawnBird fills the first empty one and stores
	/// nothing if all are full.
	/// </summary>
	private	GameObject[]	birds = new GameObject[6];

	private	ViewController		vc;
	private	GameController		gc;
	private	BirdFactory			bf;

	private	UILabel		label;
	/// <summary>
	/// Index of the next line to show. It starts at 0 and only speechNext changes it.
	/// </summary>
	private	int		cnt;

	/// <summary>
	/// Only "BirdTap" matters to Update; "Start" and "Tapped" both leave the arrow where it is.
	/// </summary>
	private	string	state;
	/// <summary>
	/// Selects the script in Speech: "Start" and "Tutorial" run Prologue, "Ending" runs Epilogue,
	/// "Update1.2.0" runs Update_120.
	/// </summary>
	private string	mode;

	/// <summary>
	/// The case values in Prologue's switch are indexes into this array, so adding or removing a
	/// line shifts every step after it.
	/// </summary>
	private string[]	speech = new string[]{
		"やあ、よく来たね。私は[FF6633]アトリ[-]。\nこの鳥類園で教授をやってるんだ。",
		"先日ついうっかり小鳥たちのデータを消してしまってね。\nいやマイッタ。",
		"というわけでキミを呼んだのは他でもない、鳥類園にいる小鳥のデータの収集を手伝ってほしいんだ。",
		"デジスコを用意しておいたから、これで頼むよ。",
		"で、どうするかっていうと、まずは鳥たちが食べるバードケーキを作るんだけど、……。",
		"バードケーキの元は作ってあるから、あとは[FF6633]トレー[-]に材料を追加して[FF6633]調合する[-]だけだ。",
		"よし、さっさとやっちまおうぜ。\nまずは[FF6633]調合ボタン[-]をタップだ。",
		"よし、さっさとやっちまおうぜ。\nまずは[FF6633]調合ボタン[-]をタップだ。",
		"よし、調合できたね。\nしばらく待ってると小鳥がやってくる。",
		"キタキタ。\n[FF6633]小鳥をタップ[-]して、データ収集イッチョ上がりだ。",
		"うむ。「スズメ」だったね。",
		"収集した小鳥のデータは[FF6633]図鑑[-]に登録されるんだ。\nせっかくだから見てみよう。",
		"（かなり消しちゃってるな…）",
		"画面にいる小鳥は、右上のここに名前が表示される。",
		"まだデータを取ってない小鳥は\n「[FF6633]？？？[-]」って表示されてるから、気をつけて見ておくといいぞ。",
		"それから、小鳥がやってくると[FF6633]ウォッチポイント（WP）[-]がたまっていくんだ。",
		"えさはこの[FF6633]WPと引き換え[-]ってわけだね。",
		"[FF6633]エサゲージ[-]が空になると小鳥は来ないから、ときどきバードケーキの補充は必要だからね。",
		"今はパンくずしかないけど、材料の種類を増やしたいときは、……",
		"私の[FF6633]研究室[-]でWPと交換して手に入れることができるぜ。",
		"小鳥によって材料の組み合わせの好みが違うから、ころあいを見て増やしていくといい。",
		"材料のほかにも[FF6633]観察アイテム[-]と[FF6633]設置オブジェ[-]があるからね。",
		"どれも[FF6633]各リストの上から順に交換[-]するよ。",
		"あとこれは[FF6633]観察記録[-]だ。データ収集のついでに、観察に挑戦してみてはどうかな。",
		"のんびり見ているうちに小鳥たちに愛着がわくってもんだ。",
		"おっと忘れてた。",
		"小鳥たちは警戒心が強いから、物音を立てたりしないように気をつけて。",
		"小鳥たちは警戒心が強いから、物音を立てたりしないように気をつけて。",
		"ちなみにこのデジスコは、ゲームをやっていない間も[FF6633]自動で観察[-]を続けてくれるんだ。",
		"といっても10羽までしか記録できないし、未確認の小鳥のデータまではとってくれないけどね。",
		"あとは…ゲーム中にデジスコのアイコンをタップすると、[FF6633]オプションメニュー[-]が開くぞ。",
		"操作音を消したり、未確認の鳥に？（はてなマーク）を表示させたりできるからね。",
		"よし、もう1つトレーを使えるようにしておくよ。\nそれじゃよろしく！"
	};
	private string[]	ending = new string[]{
		"ありがとう！",
		"これですべての鳥のデータを収集できたね。助かったよ。",
		"さて、これでおしまいだけど、まだ観察をしたかったらそのまま続けてもらってもかまわないよ。",
		"それでは、また機会があったらよろしく頼むね！"
	};
	private string[]	additional_120 = new string[]{
		"ちょっと失礼。",
		"左上のデジスコのアイコンをタップすると、オプションメニューが開くようになったぞ。",
		"操作音を消したり、未確認の鳥に？（はてなマーク）を表示させたりできるからね。",
		"それじゃぁ引き続きよろしく！"
	};
	/// <summary>
	/// Reads the sibling controllers that the steps call into and hides the arrow until a step
	/// needs it.
	/// </summary>
	public void Start () {
		this.vc		= this.gameObject.GetComponent( typeof(ViewController) ) as ViewController;
		this.gc		= this.gameObject.GetComponent( typeof(GameController) ) as GameController;
		this.bf		= this.gameObject.GetComponent( typeof(BirdFactory) ) as BirdFactory;

		this.arrow.SetActive( false );

		this.state	= "Start";

	}

	public void Update () {

		Vector3 myPos = Vector3.zero;

		// With no bird, myPos stays at zero, and it is only used while state is "BirdTap".
		if ( this.bird ){
			// Maps the bird from the main camera's view into the world space of the second camera
			// in Camera.allCameras, so the arrow can be drawn over the bird.
			myPos = Camera.main.WorldToViewportPoint( this.bird.transform.position );
			myPos = Camera.allCameras[1].ViewportToWorldPoint( myPos );

			myPos.z = 0;
		}

		if ( this.state == "BirdTap" ){
			this.arrow.transform.position = myPos;
			Vector3 lPos = this.arrow.transform.localPosition;
				// Raises the arrow 50 local units so it sits above the bird rather than on it.
				lPos.y = (lPos.y + 50);
				this.arrow.transform.localPosition = lPos;
		}
	}

	/// <summary>
	/// Disables the menu buttons, the SNS buttons and shake input, then shows the game stage. The
	/// feed button stays usable in every mode except "Start".
	/// </summary>
	public IEnumerator StartTutorial ( string m ){

		this.mode = m;

		this.birdBookButton.enabled	= false;
		this.trophyButton.enabled	= false;
		this.itemShopButton.enabled	= false;
		this.optionButton.enabled	= false;
		this.mixButton.enabled		= false;

		if ( this.mode == "Start" ){
			this.feedButton.enabled	= false;
		}

		foreach ( var snsButton in this.snsButtons ){
			snsButton.enabled = false;
		}

		this.vc.gameStage.SetActive( true );
		this.vc.hud.SetActive( true );

		( this.gc.GetComponent( typeof(OnShakeEvent) ) as OnShakeEvent ).enabled	= false;

		this.vc.startPanel.SetActive( false );

		this.label	= this.speechLabel.GetComponent( typeof(UILabel) ) as UILabel;

		// If the panel is already active, nothing more happens here and no line is shown.
		if ( !this.tutorialPanel.activeInHierarchy){
			// Waits 20 frames before the panel appears.
			for ( int frame = 0; frame < 20; frame++ ){
				yield return null;
			}

			this.tutorialPanel.SetActive( true );

			BoxCollider nbCollider = this.nextButton.GetComponent( typeof(BoxCollider) ) as BoxCollider;

			print( nbCollider.size );
			// Stretches the next-button collider to the screen width and to the screen height
			// minus 200, so a tap over most of the screen can reach it.
			nbCollider.size		= new Vector3( Screen.width, Screen.height - 200, 0 );
			nbCollider.center 	= new Vector3( -175, 100, -1.5f );

			// A short real-time pause before the first line.
			yield return new WaitForSeconds( 0.15f );

			this.Speech();
		}

	}

	public void SpeechLabelOpened (){

	}

	/// <summary>
	/// Any other mode value shows nothing.
	/// </summary>
	public void Speech (){

		if ( this.mode == "Start" || this.mode == "Tutorial" ){
			StartCoroutine( this.Prologue() );
		} else
		if ( this.mode == "Ending" ){
			Epilogue();
		} else
		if ( this.mode == "Update1.2.0" ){
			StartCoroutine( this.Update_120() );
		}

	}

	/// <summary>
	/// Shows a line first and then switches on the incremented cnt. For example, a call with cnt 6
	/// shows speech[6], cnt becomes 7, and case 7 starts the feeding walkthrough. Steps that call
	/// speechNext themselves advance cnt further: case 7 ends with cnt at 11.
	/// </summary>
	public IEnumerator Prologue (){

		// Once all 33 lines have been shown, the next call ends the tutorial instead: it marks it
		// done, saves, frees the buttons and enters the game.
		if ( this.cnt < this.speech.Length ){
			this.speechNext( this.speech );
		} else {

			this.gc.setTutorial( 1 );

			Resources.UnloadUnusedAssets();

			StartCoroutine(( this.gameObject.GetComponent( typeof(SaveSettingController) ) as SaveSettingController ).DataSave());
			this.buttonFree();

			// Turns back on the EMPTY item's collider, which FeedExp turned off.
			GameObject empty = this.vc.feedPanel.transform.FindChild( "EMPTY" ).gameObject;
			( empty.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled = true;

			StartCoroutine( this.vc.EnterGame() );
		}

		// The else branch above leaves cnt at 33, so case 33 runs again on the finishing call and
		// only hides the arrow.
		switch ( this.cnt ){
			case 7:
				yield return StartCoroutine( this.FeedExp() );
				yield return new WaitForSeconds( 2 );
				yield return StartCoroutine( this.spawnBird() );
				yield return StartCoroutine( this.birdTap() );
				break;
			case 12:
				yield return StartCoroutine( this.birdBookExp() );
				break;
			case 14:
				yield return StartCoroutine( this.birdLabelExp() );
				break;
			case 16:
				yield return StartCoroutine( this.watchPointExp() );
				break;
			case 18:
				yield return StartCoroutine( this.feedGageExp() );
				break;
			case 20:
				yield return StartCoroutine( this.itemShopExp() );
				break;
			case 24:
				yield return StartCoroutine( this.trophyExp() );
				break;
			case 28:
				yield return StartCoroutine( this.shakeExp() );
				break;
			case 31:
				yield return StartCoroutine( this.OptionExp() );
				break;
			case 33:
				this.arrow.SetActive( false );
				break;
			default:
				break;

		}

	}

	/// <summary>
	/// Shows the four ending lines. The call after the last one frees the buttons and records the
	/// ending through setEnding(1).
	/// </summary>
	public void Epilogue (){
		print( "Epi" );
		if ( this.cnt < this.ending.Length ){
			this.speechNext( this.ending );
		} else {
			this.buttonFree();
			this.gc.setEnding( 1 );
		}
	}

	/// <summary>
	/// Game time is stopped while these lines are shown and set back to 1 on the call after the
	/// last line.
	/// </summary>
	public IEnumerator Update_120 (){

		if ( this.cnt < this.additional_120.Length ){
			Time.timeScale		= 0;
			this.speechNext( this.additional_120 );
		} else {
			Time.timeScale		= 1;
			this.buttonFree();
		}

		switch ( this.cnt ){
			// cnt is 2 after the line with index 1 has been shown, so the arrow then points at the
			// option button. At 4, after the last line, the arrow is hidden.
			case 2:
				yield return StartCoroutine( this.OptionExp() );
				break;
			case 4:
				this.arrow.SetActive( false );
				break;
			default:
				break;

		}

	}

	/// <summary>
	/// Hides the tutorial panel and gives back every collider and shake input that StartTutorial
	/// and the steps disabled.
	/// </summary>
	public void buttonFree (){

		this.tutorialPanel.SetActive( false );

		this.birdBookButton.enabled	= true;
		this.trophyButton.enabled	= true;
		this.itemShopButton.enabled	= true;
		this.feedButton.enabled		= true;
		this.mixButton.enabled		= true;
		this.optionButton.enabled	= true;
		foreach ( BoxCollider snsButton in snsButtons ){
			snsButton.enabled = true;
		}
		( this.gc.GetComponent( typeof(OnShakeEvent) ) as OnShakeEvent ).enabled	= true;

		// Turning each button's object off and on again makes its components run their disable and
		// enable handlers after the collider change.
		this.birdBookButton.gameObject.SetActive( false );
		this.birdBookButton.gameObject.SetActive( true );
		this.trophyButton.gameObject.SetActive( false );
		this.trophyButton.gameObject.SetActive( true );
		this.itemShopButton.gameObject.SetActive( false );
		this.itemShopButton.gameObject.SetActive( true );
		this.mixButton.gameObject.SetActive( false );
		this.mixButton.gameObject.SetActive( true );
		this.optionButton.gameObject.SetActive( false );
		this.optionButton.gameObject.SetActive( true );
	}

	public IEnumerator OptionExp (){
		// オプションボタンくりっくー。
		this.arrow.SetActive( true );

		// Resetting localPosition before setting the world position means the -20 offset below is
		// measured from the button, not from where the arrow was.
		this.arrow.transform.localPosition = Vector3.zero;
		this.arrow.transform.position = this.optionButton.transform.position;
		Vector3	pos = this.arrow.transform.localPosition;
		pos.y = pos.y - 20;
		this.arrow.transform.localPosition	= pos;
		// A 180-degree turn around z flips the arrow to point the other way.
		this.arrow.transform.localEulerAngles	= new Vector3( 0, 0, 180 );

		this.nextButton.gameObject.SetActive( true );

		yield return null;
	}

	/// <summary>
	/// The feeding walkthrough. It points at the mix button, waits for the feed dialog, then has
	/// the player put bread crumbs on the tray and confirm them. It shows two lines: one when the
	/// tray is filled and one when the feed is set.
	/// </summary>
	public IEnumerator FeedExp (){

		GameObject		bread	= this.vc.feedPanel.transform.FindChild( "BREAD_CRUMB" ).gameObject;
		GameObject		empty	= this.vc.feedPanel.transform.FindChild( "EMPTY" ).gameObject;

		this.arrow.SetActive( true );

		this.arrow.transform.position = this.mixButton.transform.position;
		Vector3	pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 30;
		this.arrow.transform.localPosition	= pos;

		// Only the mix button is unlocked, and its object is toggled so the change takes effect.
		this.mixButton.enabled	= true;

		this.mixButton.gameObject.SetActive( false );
		this.mixButton.gameObject.SetActive( true );

		this.nextButton.gameObject.SetActive( false );

		// Waits until the mix button has opened the feed dialog.
		while ( !this.vc.feedDialogPanel.activeInHierarchy ){
			yield return null;
		}

		this.mixButton.enabled	= false;
		this.mixButton.gameObject.SetActive( false );
		this.mixButton.gameObject.SetActive( true );

		// The feed button is opened for the tray step and closed again while the player confirms.
		this.feedButton.enabled = true;

		this.arrow.transform.localPosition = this.feedButton.transform.localPosition;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 30;
		this.arrow.transform.localPosition	= pos;
		pos = this.arrow.transform.localPosition;
		pos.z = -3;
		this.arrow.transform.localPosition	= pos;

		GameObject[]	tray		= this.vc.getFeedOnTray();

		// OK and both close buttons lose their colliders, so the dialog cannot be left before the
		// bread crumbs are placed.
		Transform	okButton	= this.vc.feedDialogPanel.transform.FindChild( "OkButton" );
		( okButton.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled	= false;
		okButton.gameObject.SetActive( false );
		okButton.gameObject.SetActive( true );
		Transform	closeDialogButton	= this.vc.feedDialogPanel.transform.FindChild( "CloseFeedDialogButton" );
		( closeDialogButton.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled	= false;
		Transform	closeButton	= this.vc.feedPanel.transform.FindChild( "CloseFeedButton" );
		( closeButton.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled	= false;


		// Polls the tray every frame until slot 0 holds an item.
		while ( tray[0] == null ){
			if ( this.vc.feedPanel.activeInHierarchy ){
				(empty.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled = false;
				this.arrow.transform.position = bread.transform.position;
				pos = this.arrow.transform.localPosition;
				pos.y = pos.y + 30;
				this.arrow.transform.localPosition = pos;
				pos = this.arrow.transform.position;
				pos.z = -3;
				this.arrow.transform.position = pos;
			}
			tray	= this.vc.getFeedOnTray();
			yield return null;
		}

		okButton.gameObject.SetActive( false );
		okButton.gameObject.SetActive( true );

		// Shows the line after the mix prompt. speech[6] and speech[7] are the same text, so the
		// player sees no change here.
		this.speechNext( this.speech );

		string[] feed	= this.gc.getCurrentFeed();
		this.feedButton.enabled = false;
		// Moves on only once the game's current feed starts with "BREAD_CRUMB"; until then the
		// arrow stays on the OK button.
		while ( feed[0] != "BREAD_CRUMB"){
			this.arrow.transform.position = okButton.position;
			pos = this.arrow.transform.localPosition;
			pos.y = pos.y + 20;
			this.arrow.transform.localPosition = pos;
			pos = this.arrow.transform.position;
			pos.z = -3;
			this.arrow.transform.position = pos;

			feed	= this.gc.getCurrentFeed();
			yield return null;
		}
		(closeDialogButton.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled = true;
		(closeButton.GetComponent( typeof(BoxCollider) ) as BoxCollider ).enabled = true;
		print( feed[0] );

		this.feedButton.enabled = true;
		this.speechNext( this.speech );
		this.arrow.SetActive( false );

		yield return null;

	}

	/// <summary>
	/// Creates the tutorial bird at spawnPoint, gives it TutorialBirdController, and registers it
	/// with the factory and the name list. It then sets the watch-point value to 5 and shows the
	/// next line.
	/// </summary>
	public IEnumerator spawnBird(){
		this.bird = Instantiate( Resources.Load( "Birds/Passer_montanus/Passer_montanus_C" ), this.spawnPoint.transform.position, Quaternion.identity ) as GameObject;

		this.bird.AddComponent( typeof(TutorialBirdController) );

		this.bird.name						= "Passer_montanus_C_0";
		// Layer 10 and the "Bird" tag are set by hand on the new object.
		this.bird.layer						= 10;
		this.bird.tag						= "Bird";

		this.bird.transform.parent			= this.birdsFolder.transform;

		this.gc.setWatchPoint( 5 );

		this.bf.addBirdsListTutorial( this.bird );

		// Puts the bird into the first empty slot of birds before the name list is rebuilt from
		// that array.
		for ( int i = 0; i < this.birds.Length; i++ ){
			if ( this.birds[i] == null ){
				this.birds[i] = this.bird;
				break;
			}
		}

		this.vc.BirdNameListUpdate( this.birds, this.bird );

		this.speechNext( this.speech );

		yield return null;
	}

	/// <summary>
	/// Setting state to "BirdTap" makes Update keep the arrow over the bird until the capture panel
	/// opens.
	/// </summary>
	public IEnumerator birdTap (){

		this.state	= "BirdTap";
		this.arrow.SetActive( true );
		this.arrow.transform.position = this.feedButton.transform.position;

		// Waits for the player to tap the bird, which opens the capture panel.
		while ( !this.vc.capturePanel.activeInHierarchy ){
			yield return null;
		}

		( this.gc.GetComponent( typeof(OnTouchEvent) ) as OnTouchEvent ).enabled = false;

		this.arrow.SetActive( false );

		// Any state other than "BirdTap" stops Update from moving the arrow.
		this.state	= "Tapped";
		while ( this.vc.capturePanel.activeInHierarchy ){
			yield return null;
		}

		this.speechNext( this.speech );
		this.nextButton.gameObject.SetActive( true );
	}

	/// <summary>
	/// Points at the bird name list, 80 units left and 20 down, flipped 180 degrees. It leaves the
	/// arrow visible for watchPointExp.
	/// </summary>
	public IEnumerator birdLabelExp (){
		this.arrow.SetActive( true );

		this.arrow.transform.localPosition = Vector3.zero;
		this.arrow.transform.position = this.vc.birdNameList.transform.position;
		Vector3	pos = this.arrow.transform.localPosition;
		pos.x = pos.x - 80;
		this.arrow.transform.localPosition	= pos;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y - 20;
		this.arrow.transform.localPosition	= pos;

		this.arrow.transform.localEulerAngles	= new Vector3( 0, 0, 180 );

		this.nextButton.gameObject.SetActive( true );

		yield return null;
	}

	/// <summary>
	/// Does not activate the arrow. It relies on birdLabelExp having left it visible, and it sets z
	/// to -3 in world space so the arrow is drawn in front.
	/// </summary>
	public IEnumerator watchPointExp (){
		this.arrow.transform.localPosition = Vector3.zero;
		this.arrow.transform.position = this.gc.wpCounter.position;
		Vector3	pos = this.arrow.transform.localPosition;
		pos.y = pos.y - 25;
		this.arrow.transform.localPosition	= pos;
		pos = this.arrow.transform.position;
		pos.z = -3;
		this.arrow.transform.position		= pos;

		// Flips the arrow around x, unlike the z rotations used elsewhere.
		this.arrow.transform.localEulerAngles	= new Vector3( 180, 0, 0 );

		yield return null;
	}

	/// <summary>
	/// Moves the arrow relative to wherever watchPointExp left it, 40 units left and 25 down, so
	/// the two steps must run in this order.
	/// </summary>
	public IEnumerator feedGageExp (){
		Vector3	pos = this.arrow.transform.localPosition;
		pos.x = pos.x - 40;
		this.arrow.transform.localPosition	= pos;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y - 25;
		this.arrow.transform.localPosition	= pos;

		yield return null;
	}

	/// <summary>
	/// Unlocks only the item shop button, hides the arrow once the shop opens, and shows the next
	/// line after the shop closes.
	/// </summary>
	public IEnumerator itemShopExp (){
		this.nextButton.gameObject.SetActive( false );

		this.arrow.transform.localPosition = Vector3.zero;
		this.arrow.transform.position = this.itemShopButton.transform.position;
		Vector3	pos = this.arrow.transform.position;
		pos.z = -3;
		this.arrow.transform.position		= pos;
		this.itemShopButton.enabled			= true;
		this.itemShopButton.gameObject.SetActive( false );
		this.itemShopButton.gameObject.SetActive( true );
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 30;
		this.arrow.transform.localPosition	= pos;

		this.arrow.transform.localEulerAngles	= new Vector3( 0, 0, 0 );

		// Polls the shop panel every frame; the next button stays hidden the whole time.
		while ( !this.vc.itemShopPanel.activeInHierarchy ){
			yield return null;
		}

		this.arrow.SetActive( false );

		while ( this.vc.itemShopPanel.activeInHierarchy ){
			yield return null;
		}

		this.speechNext( this.speech );

		this.nextButton.gameObject.SetActive( true );

		// Makes sure game time runs again after the shop panel closes.
		Time.timeScale		= 1;

		yield return null;
	}

	/// <summary>
	/// Walks through the bird book. It leads the player to open the book, then the sparrow entry's
	/// details, then close both, and only then shows the next line.
	/// </summary>
	public IEnumerator birdBookExp (){

		this.nextButton.gameObject.SetActive( false );
		this.arrow.SetActive( true );

		this.arrow.transform.position = this.birdBookButton.transform.position;
		Vector3	pos = this.arrow.transform.position;
		pos.z = -3;
		this.arrow.transform.position		= pos;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 30;
		this.arrow.transform.localPosition	= pos;
		this.birdBookButton.enabled = true;

		this.birdBookButton.gameObject.SetActive( false );
		this.birdBookButton.gameObject.SetActive( true );

		while ( !this.vc.birdBook.activeInHierarchy ){
			yield return null;
		}

		// Moves the arrow to layer 16 and into the entry's parent, so it sits with the book entry.
		// It goes back to layer 8 once the details open.
		this.arrow.layer					= 16;

		// Finds the entry by the object name "Passer_montanus_C".
		GameObject sparrowEntry = GameObject.Find( "Passer_montanus_C" );
		this.arrow.transform.parent			= sparrowEntry.transform.parent;
		this.arrow.transform.position		= sparrowEntry.transform.position;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 35;
		this.arrow.transform.localPosition	= pos;
		pos = this.arrow.transform.localPosition;
		// Sets local z to -125 inside the book hierarchy, then toggles the arrow so the new layer
		// and parent take effect.
		pos.z = -125;
		this.arrow.transform.localPosition	= pos;
		this.arrow.SetActive( false );
		this.arrow.SetActive( true );


		// The first BoxCollider under the book is treated as its back button and is disabled until
		// the details panel has closed.
		BoxCollider	backButton	= this.vc.birdBook.transform.GetComponentInChildren( typeof(BoxCollider) ) as BoxCollider;
		backButton.enabled	= false;

		while ( !this.vc.detailPanel.activeInHierarchy ){
			yield return null;
		}

		// Returns the arrow to layer 8 under the tutorial panel's parent, where the other steps
		// expect it.
		this.arrow.layer					= 8;
		this.arrow.transform.parent			= this.tutorialPanel.transform.parent;
		this.arrow.SetActive( false );

		while ( this.vc.detailPanel.activeInHierarchy ){
			yield return null;
		}

		// Lets the player leave the book only after the details have been viewed and closed.
		backButton.enabled	= true;
		while ( this.vc.birdBook.activeInHierarchy ){
			yield return null;
		}

		this.speechNext( this.speech );

		this.nextButton.gameObject.SetActive( true );

		Time.timeScale		= 1;

		yield return null;

	}

	/// <summary>
	/// Same pattern as itemShopExp, for the trophy panel.
	/// </summary>
	public IEnumerator trophyExp () {
		this.nextButton.gameObject.SetActive( false );

		this.arrow.SetActive( true );
		this.arrow.transform.localPosition = Vector3.zero;
		this.arrow.transform.position = this.trophyButton.transform.position;
		Vector3	pos = this.arrow.transform.position;
		pos.z = -3;
		this.arrow.transform.position		= pos;
		pos = this.arrow.transform.localPosition;
		pos.y = pos.y + 30;
		this.arrow.transform.localPosition	= pos;
		this.trophyButton.enabled	= true;

		this.trophyButton.gameObject.SetActive( false );
		this.trophyButton.gameObject.SetActive( true );

		while ( !this.vc.trophyPanel.activeInHierarchy ){
			yield return null;
		}

		this.arrow.SetActive( false );

		while ( this.vc.trophyPanel.activeInHierarchy ){
			yield return null;
		}

		this.speechNext( this.speech );

		this.nextButton.gameObject.SetActive( true );

		Time.timeScale		= 1;

		yield return null;
	}

	/// <summary>
	/// Turns on the shake prompt and both shake and touch input, then waits for the tutorial bird
	/// to go away.
	/// </summary>
	public IEnumerator shakeExp (){

		this.nextButton.gameObject.SetActive( false );
		this.shake.SetActive( true );
		( this.gc.GetComponent( typeof(OnShakeEvent) ) as OnShakeEvent ).enabled	= true;
		( this.gc.GetComponent( typeof(OnTouchEvent) ) as OnTouchEvent ).enabled	= true;
		// The loop ends once the bird object has been destroyed, because a destroyed Unity object
		// tests as false.
		while ( this.bird ){
			yield return null;
		}

		// Takes the bird off the factory's list and clears the field so Update stops tracking it.
		this.bf.removeBirdsListTutorial();
		this.shake.SetActive( false );

		this.bird = null;

		this.speechNext( this.speech );

		this.nextButton.gameObject.SetActive( true );

		Time.timeScale		= 1;

		yield return null;

	}

	public void endTutorial (){

	}

	/// <summary>
	/// Shows word[cnt] and advances cnt. The index is not checked, so callers compare cnt with the
	/// array length first.
	/// </summary>
	public void speechNext ( string[] word ){
		this.label.text = word[this.cnt];
		this.cnt++;
	}

	public void Main (){
	}
}
