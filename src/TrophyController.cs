/*
 * Tracks trophy progress for observed birds and holds the display text for each trophy. Start
 * fetches the inventories from this same GameObject and fills a table of Title and Act strings,
 * one per trophy, which getTrophy serves. Callers pass observation totals to watchCountTrophy and
 * ask checkUnlockBirdTrophy about species completion. checkTrophy starts a coroutine named after
 * each requested InventoryTrophy value, then recounts achieved entries in checkTrophyAchieve.
 * Scene checks scan birdFolder's children for birds meeting a condition right now, bool-taking
 * checks record an event their caller already decided, and every result goes through
 * TrophyInventory, where the code treats a value of 3 as done.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class TrophyController : MonoBehaviour
{
		/// <summary>
		/// Root searched by every scene check at the moment it runs. GetComponentsInChildren also
		/// returns a matching component on birdFolder itself, and this overload skips inactive
		/// objects, so hidden birds never count.
		/// </summary>
		public GameObject birdFolder;
		/// <summary>
		/// Per-species observation values. Both checkUnlockBirdTrophy and BlueBirds treat a value
		/// of 2 or more as seen.
		/// </summary>
		private BirdInventory bi;
		private ItemInventory ii;
		/// <summary>
		/// Trophy state store. Every award goes through its trophyAchieve, trophyAwake or
		/// trophyUnlock, and the length of its trophyInventory sets the size of the trophy table.
		/// </summary>
		private TrophyInventory ti;
		/// <summary>
		/// Used here only for getExtraBirdNum, which trims trailing bird slots from the completion
		/// check.
		/// </summary>
		private ViewController vc;

		/// <summary>
		/// Title and Act text per trophy, indexed by the int value of InventoryTrophy. Slots that
		/// SetTrophy does not assign stay null.
		/// </summary>
		private Hashtable[] trophy;
		private object trophyCond;

		public virtual void  Start ()
		{
				// All four components are looked up on this same GameObject, so it must hold them
				// before Start runs; ti is read straight away.
				bi = (BirdInventory)gameObject.GetComponent (typeof(BirdInventory));
				ti = (TrophyInventory)gameObject.GetComponent (typeof(TrophyInventory));
				ii = (ItemInventory)gameObject.GetComponent (typeof(ItemInventory));
				vc = (ViewController)gameObject.GetComponent (typeof(ViewController));


				// The table must exist before SetTrophy writes into it, so this order matters.
				// Until Start has run, trophy is null and getTrophy throws. Each InventoryTrophy
				// value used in SetTrophy must be below this length, or its assignment throws
				// IndexOutOfRangeException.
				trophy = new Hashtable[ti.trophyInventory.Length];
				SetTrophy ();
		}

		public virtual void  Update ()
		{
		}

    /*
		 * 達成条件を整理する
     */

		public virtual Hashtable getTrophy (InventoryTrophy trop)
		{
				// Returns the shared Hashtable object, so a caller that edits it changes what
				// later callers see. A value SetTrophy never filled yields null.
				return trophy [(int)trop];
		}

    /*
     * 値を参照して達成状況を判定する
     */
    public virtual void watchCountTrophy(int totalBird, int bCount) {
        // Uses exact equality, so Watch1 and the unlocks below happen only on a call where the
        // total is exactly 1. A total that jumps past 1 never reaches this block. Unlike the later
        // tiers there is no value check, so repeated calls with 1 repeat these writes.
        if (totalBird == 1) {
            ti.trophyAchieve(InventoryTrophy.Watch1);
            ti.trophyUnlock(InventoryTrophy.Watch1000);
            ti.trophyAwake(InventoryTrophy.AllBirds);
            ti.trophyUnlock(InventoryTrophy.AllBirds);
        }
        // Each tier fires once its threshold is reached while its own trophy value is still below
        // 3, then opens the next tier. For example, totalBird 2100 with Watch1000 already at 3 and
        // Watch10000 below 3 skips this block and enters the next. That achieves Watch10000 and
        // opens WatchMax. The thresholds 500, 2000 and 5000 match the Act texts in SetTrophy.
        if (totalBird >= 500 && ti.getTrophyValue(InventoryTrophy.Watch1000) < 3) {
            ti.trophyAchieve(InventoryTrophy.Watch1000);
            ti.trophyAwake(InventoryTrophy.Watch10000);
            ti.trophyUnlock(InventoryTrophy.Watch10000);
            ti.trophyAwake(InventoryTrophy.OneBirdMax);
            ti.trophyUnlock(InventoryTrophy.OneBirdMax);
        }
        if (totalBird >= 2000 && ti.getTrophyValue(InventoryTrophy.Watch10000) < 3) {
            ti.trophyAchieve(InventoryTrophy.Watch10000);
            ti.trophyAwake(InventoryTrophy.WatchMax);
            ti.trophyUnlock(InventoryTrophy.WatchMax);
        }
        if (totalBird >= 5000 && ti.getTrophyValue(InventoryTrophy.WatchMax) < 3) {
            ti.trophyAchieve(InventoryTrophy.WatchMax);
        }

        //1種類の野鳥の観察状況
        if (bCount >= 500 && ti.getTrophyValue(InventoryTrophy.OneBirdMax) < 3) {
            // bCount is tested independently of the total, so this can fire in the same call as
            // any tier. OneBirdMax itself is opened by the 500-total block above.
            ti.trophyAchieve(InventoryTrophy.OneBirdMax);
        }
    }
    /*
		 * 全種類の野鳥を観察したかをチェックする
     */
		public virtual void checkUnlockBirdTrophy ()
		{
				//全ての種類の鳥を観察したか
				//未発見の鳥のorderNoは全て最後に並ぶので追加分の鳥は対象外にしておく
				for (int i=1; i < bi.birdInventory.Length-vc.getExtraBirdNum(); i++) { //0番目は空欄
						// Slot 0 is skipped, and the last getExtraBirdNum() slots fall outside the
						// range. For example, a length of 50 with 3 extras checks slots 1 to 46.
						// One checked slot below 2 returns without awarding, so AllBirds needs
						// every checked slot at 2 or more.
						if (bi.birdInventory [i] < 2)
								return;
				}

				//ひとつでも見つけていないことがなければ評価へ
				ti.trophyAchieve (InventoryTrophy.AllBirds);

				return;
		}
    /*
		 * 条件を整理しつつ未達成トロフィーの達成条件をチェックする
     */
		public virtual void  checkItemUnlock ()
		{
		}

		/// <summary>
		/// Dispatches by method name, using each value's ToString. It therefore relies on a method
		/// in this class spelled exactly like each non-debug InventoryTrophy value.
		/// </summary>
		public virtual void  checkTrophy (InventoryTrophy[] trophies)
		{
				// トロフィーの達成条件を調べる
				for (int i = 0; i < trophies.Length; i++) {
						//　デバッグ用の項目は対象外にする
						if (trophies [i].ToString () != "DEBUG_ACTION") {
								// The second argument is false. Any bool-taking check started this
								// way therefore receives observed as false and returns without
								// awarding.
								StartCoroutine (trophies [i].ToString (), false);
						}
				}

				//トロフィーの達成数を確認する
				checkTrophyAchieve ();

				return;
		}
    /*
		 * トロフィー達成状況を加味してトロフィーの状態を更新する
     */
		public virtual void  checkTrophyAchieve ()
		{
				int trophyCount = 0;
				// maxCount is one less than the length, and the loop stops below it, so index 0
				// and the final index are never counted. With a length of 50, indices 1 to 48 are
				// counted, which is 48 entries.
				int maxCount = ti.trophyInventory.Length - 1;

				//達成数を確認
				for (int i = 1; i < maxCount; i++) {
						if (ti.trophyInventory [i] == 3) {
								trophyCount++;
						}
				}
				//小鳥の達人解禁
				if (trophyCount > 0) {
						// A single achieved entry is enough to awaken and unlock Trophy20. These
						// calls repeat on every run while the count stays above zero.
						ti.trophyAwake (InventoryTrophy.Trophy20);
						ti.trophyUnlock (InventoryTrophy.Trophy20); //小鳥の名人解禁
				}
				// Twenty achieved entries award it, as the Act text for Trophy20 says.
				if (trophyCount >= 20) {  //小鳥の達人
						ti.trophyAchieve (InventoryTrophy.Trophy20);
						ti.trophyAwake (InventoryTrophy.AllTrophyAchieve);
						ti.trophyUnlock (InventoryTrophy.AllTrophyAchieve);
				}
				// maxCount - 1 equals the number of counted indices, so AllTrophyAchieve needs
				// every counted entry at 3. With a length of 50 that means all 48.
				if (trophyCount >= (maxCount - 1)) {  //小鳥の名人
						ti.trophyAchieve (InventoryTrophy.AllTrophyAchieve);
				}
		}

    /*
     *****************************************************
     *トロフィーの達成条件の詳細計算
     *****************************************************
     */

    /*-----------------------------------
     * 個別条件①：スズメが4羽以上群れを作る
     * ------------------------------------
     * */
		public virtual void Passer_montanus ()
		{
				//条件に合致する個体を数える
				int matchCount = 0;
				
				// Each scene check takes a fresh array of the current birds, so its result
				// describes only that moment. Each bird's BirdStatus is fetched through
				// GetComponent and used directly, so every object found must carry one.
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();
				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));
						//スズメじゃなければスルー
						if (birdStatus.sciName != "Passer montanus") {
								continue;
						}

						//スズメなら止まっている場所を確認する
						string hitTarget = b [i].getHitTarget ();
						//木以外にいるならスルー
						if (hitTarget != "bt0" &&
						    hitTarget != "bt1" &&
						    hitTarget != "bt2" &&
						    hitTarget != "bt3" &&
						    hitTarget != "bt4" &&
						    hitTarget != "bt5") {
								continue;
						}

						//条件に合致する個体をカウント
						matchCount++;
				}

				//4羽以上ならトロフィーゲット！
				if (matchCount >= 4) {
						// Any mix of the six targets counts. Two Passer montanus on bt0 and two on
						// bt3 make 4 and award it. Three on targets plus five elsewhere make only
						// 3.
						ti.trophyAchieve (InventoryTrophy.Passer_montanus);
				}
		}

    /*-----------------------------------
     * 個別条件②：ニュウナイスズメオスメスと一緒にスズメが群れている
     * (メス1匹、オス1匹、スズメ3匹以上)
     * ------------------------------------
     * */
		public virtual void  Passer_rutilans ()
		{
				//条件に合致する個体を数える
				int femaleCount = 0;
				int maleCount = 0;
				int sparrowCount = 0;

				// This check searches for CharacterController, not BirdController, so only objects
				// under birdFolder with a CharacterController are examined. The three tallies are
				// separate ifs. The sparrow tally matches sciName, while the two rutilans tallies
				// match the string form of birdType.
				CharacterController[] controllers = birdFolder.transform.GetComponentsInChildren<CharacterController> ();

				for (int i = 0; i < controllers.Length; i++) {  //配列の数だけループ
						BirdStatus birdStatus = (BirdStatus)controllers [i].gameObject.GetComponent (typeof(BirdStatus));

						//スズメならカウント
						if (birdStatus.sciName == "Passer montanus") {
								sparrowCount++;
						}
						//メスならカウント
						if (birdStatus.birdType.ToString () == "Passer_rutilans_F") {
								femaleCount++;
						}
						//オスならカウント
						if (birdStatus.birdType.ToString () == "Passer_rutilans_M") {
								maleCount++;
						}
				}

				//条件に合致していたらトロフィーゲット！
				if (sparrowCount >= 3 && femaleCount >= 1 && maleCount >= 1) {
						// All three counts must hold in the same scan. For example, 3 sparrows, 1
						// female and 1 male pass, while 5 sparrows with 2 males and no female
						// fail.
						ti.trophyAchieve (InventoryTrophy.Passer_rutilans);
				}
		}

    /*-----------------------------------
     * 個別条件③：ムクドリが4羽以上群れを作る
     * ------------------------------------
     * */
		public virtual void  Sturnus_cineraceus ()
		{
				//条件に合致する個体を数える
				int cineCount = 0;

				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();
    
				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));
						//ムクドリじゃなければスルー
						if (birdStatus.sciName != "Sturnus cineraceus") {
								continue;
						}

						// Position is not examined here, unlike the Passer montanus check. Four
						// Sturnus cineraceus anywhere under birdFolder, on the ground or on
						// targets, are enough.
						cineCount++;
				}

				//4羽以上ならトロフィーゲット！
				if (cineCount >= 4) {
						ti.trophyAchieve (InventoryTrophy.Sturnus_cineraceus);
				}
		}

    /*-----------------------------------
     * 個別条件④：ヒヨドリの「ヒーヨ、ヒヨヒヨヒヨ」鳴き声を聞く
     * ------------------------------------
     * */
		public virtual void  Hypsipetes_amaurotis (bool observed)
		{
				// The caller decides whether the event happened. False leaves the inventory
				// untouched, and every true call runs trophyAchieve again.
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Hypsipetes_amaurotis);
				return;
		}
     
    /*-----------------------------------
     * 個別条件⑤：指定したスズメとムクドリの群れに遭遇する
     * ------------------------------------
     * */
		public virtual void  Passer_and_Sturnus ()
		{
				//条件に合致する個体を数える
				int sparrowCount = 0;
				int cineCount = 0;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				int totalNum = 0;
				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));

						// The else-if means each bird lands in at most one tally, and birds of
						// other species are ignored.
						if (birdStatus.sciName == "Passer montanus") {
								sparrowCount++;
						} else if (birdStatus.sciName == "Sturnus cineraceus") {
								cineCount++;
						}
				}

				//全ての個体を数える
				totalNum = sparrowCount + cineCount;


				//最低1匹ずついてなければ観察したことにならない
				if (sparrowCount < 1 || cineCount < 1) {
						return;
				}

				//ムクドリとスズメの合計数が6以上であればOK
				if (totalNum >= 6) {
						// Both species must be present and together reach 6. For example, 5 Passer
						// montanus and 1 Sturnus cineraceus pass. Six Passer montanus alone stop
						// at the check above, and 2 plus 3 fail here.
						ti.trophyAchieve (InventoryTrophy.Passer_and_Sturnus);
				}
		}

    /*-----------------------------------
     * 個別条件⑤：シジュウカラ類(カラ類)が群れを作る
     * ------------------------------------
     * */
		public virtual void  Poecile ()
		{
				//条件に合致する個体を数える
				int parusCount = 0;
				int montanusCount = 0;
				int varCount = 0;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				int totalNum = 0;
				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));

						// The two Poecile varius names share one tally, giving three groups: Parus
						// minor, Poecile montanus and Poecile varius.
						if (birdStatus.sciName == "Parus minor") {
								parusCount++;
						} else if (birdStatus.sciName == "Poecile montanus") {
								montanusCount++;
						} else if (birdStatus.sciName == "Poecile varius varius" || birdStatus.sciName == "Poecile varius owstoni") {
								varCount++;
						}
				}

				//全ての個体を数える
				totalNum = parusCount + montanusCount + varCount;

				//最低2種いなければ観察したことにならない
				//シジュウカラ + コガラ
				if (parusCount + montanusCount == 0) {
						// Each pairwise sum is zero only when both of its groups are empty, so
						// together these returns require birds from at least two groups. For
						// example, 3 Parus minor alone fail at the second check, since
						// montanusCount + varCount is 0.
						return;
				}
				//コガラ + ヤマガラ
				if (montanusCount + varCount == 0) {
						return;
				}
				//ヤマガラ + シジュウカラ
				if (parusCount + varCount == 0) {
						return;
				}

				//カラ類の合計数が3以上であればOK
				if (totalNum >= 3) {
						// With two groups present, the total must still reach 3. For example, 2
						// Parus minor and 1 Poecile montanus pass, but one bird from each of two
						// groups fails.
						ti.trophyAchieve (InventoryTrophy.Poecile);
				}
		}

    /*-----------------------------------
     * 個別条件⑤：岩場で鳴くイソヒヨドリを観察する
     * ------------------------------------
     * */
		public virtual void  Monticola_solitarius (bool observed)
		{
				// Follows the same rule as the other bool-taking checks: only observed true awards
				// Monticola_solitarius.
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Monticola_solitarius);
				return;
		}

    /*-----------------------------------
     * 個別条件⑥：2羽のメジロが枝にとなりどうし
     * ------------------------------------
     * */
		public virtual void  Zosterops_japonicus ()
		{
				//鳥の数を数える
				bool[] zArray = new bool[6];
				// zArray records which of bt0 to bt5 already holds a non-ground Zosterops
				// japonicus in this scan. zosFlg is set when a later bird lands next to one
				// already recorded.
				bool zosFlg = false;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						//地面にいる鳥は対象外にする
						if (b [i].getStandPos () == "Ground") {
								// Ground birds are dropped before the species test, so a bird on
								// the ground never marks a target.
								continue;
						}

						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));

						//メジロ以外はスルー
						if (birdStatus.sciName != "Zosterops japonicus") {
								continue;
						}

						//止まっている場所を取得
						string hitTarget = b [i].getHitTarget ();
						//それぞれの横木にいれば真


						if (hitTarget == "bt0") { //bt0
								// The neighbours are bt0 and bt1, bt2 and bt3, bt3 and bt4, and
								// bt4 and bt5. bt1 and bt2 are not paired, and two birds on the
								// same target only set the same flag. For example, with birds on
								// bt3 then bt4, the second sees zArray[3] and sets zosFlg. The
								// break stops the scan at the first pair found, and targets
								// outside bt0 to bt5 are ignored.
								zArray [0] = true;
								if (zArray [1]) {   //bt1
										zosFlg = true;
										break;
								}
						} else if (hitTarget == "bt1") {      //bt1
								zArray [1] = true;
								if (zArray [0]) {   //bt0
										zosFlg = true;
										break;
								}
						} else if (hitTarget == "bt2") {      //bt2
								zArray [2] = true;
								if (zArray [3]) {   //bt3
										zosFlg = true;
										break;
								}
						} else if (hitTarget == "bt3") {      //bt3
								zArray [3] = true;
								if (zArray [2] || zArray [4]) {   //bt2 or bt4
										zosFlg = true;
										break;
								}
						} else if (hitTarget == "bt4") {      //bt4
								zArray [4] = true;
								if (zArray [3] || zArray [5]) {   //bt3 or bt5
										zosFlg = true;
										break;
								}
						} else if (hitTarget == "bt5") {      //bt5
								zArray [5] = true;
								if (zArray [4]) {   //bt4
										zosFlg = true;
										break;
								}
						}
				}

				//となりどうしならトロフィーゲット！
				if (zosFlg) {
						ti.trophyAchieve (InventoryTrophy.Zosterops_japonicus);
				}
		}

    /*-----------------------------------
     * 個別条件⑦：ミソサザイの囀りを聞く
     * ------------------------------------
     * */
		public virtual void  Troglodytes_troglodytes (bool observed)
		{
				if (!observed) {
						return;
				}

				//囀りを聞けばトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Troglodytes_troglodytes);
				return;
		}

    /*-----------------------------------
     * 個別条件⑧：ウグイスの囀りを聞く
     * ------------------------------------
     * */
		public virtual void  Cettia_diphone (bool observed)
		{
				// Its achieved value is also read by ThreeSingers, which needs this,
				// Luscinia_akahige and Cyanoptila_cyanomelana all at 3.
				if (!observed) {
						return;
				}

				//囀りを聞けばトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Cettia_diphone);
				return;
		}

    /*-----------------------------------
     * 個別条件⑨：コマドリの囀りを聞く
     * ------------------------------------
     * */
		public virtual void  Luscinia_akahige (bool observed)
		{
				if (!observed) {
						return;
				}

				//囀りを聞けばトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Luscinia_akahige);
				return;
		}

    /*-----------------------------------
     * 個別条件⑩：草むらで鳴くアカハラを観察する
     * ------------------------------------
     * */
		public virtual void  Turdus_chrysolaus (bool observed)
		{
				if (!observed) {
						return;
				}

				//囀りを聞けばトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Turdus_chrysolaus);
				return;
		}

    /*-----------------------------------
     * 個別条件⑪：オオルリのさえずりを聞く
     * -----------------------------------
     * */
		public virtual void  Cyanoptila_cyanomelana (bool observed)
		{
				if (observed == false) {
						return;
				}

				ti.trophyAchieve (InventoryTrophy.Cyanoptila_cyanomelana);
				return;
		}

    /*-----------------------------------
     * 個別条件⑫：空中を舞うヒバリを観察する
     * -----------------------------------
     * */
		public virtual void  Alauda_arvensis (bool observed)
		{
				if (observed == false) {
						return;
				}

				ti.trophyAchieve (InventoryTrophy.Alauda_arvensis);
				return;
		}

    /*-----------------------------------
     * 個別条件⑰：セキレイ三種が地面に並ぶ
     * ------------------------------------
     * */
		public virtual void  Motacilla ()
		{
				// wagtailTotalNum counts only the two Motacilla alba forms. lugens and alba hold
				// the same birds, split by form.
				int wagtailTotalNum = 0;
				int cinereaNum = 0;
				int grandisNum = 0;
				int alba = 0;
				int lugens = 0;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));
            
						//地面しか対象にしないので他の場所にいたらスキップ
						//今見ている場所が地面でなければ飛ばす
						if (b [i].getStandPos () != "Ground") {
								continue;
						}
            
						// Only ground birds are judged. Any ground bird outside the four wagtail
						// names returns at once, so one other species on the ground blocks the
						// award for this call, while birds off the ground never matter.
						if (birdStatus.sciName == "Motacilla alba lugens") {
								lugens++;
								wagtailTotalNum++;
						} else if (birdStatus.sciName == "Motacilla alba leucopsis") {
								alba++;
								wagtailTotalNum++;
						} else if (birdStatus.sciName == "Motacilla grandis") {
								grandisNum++;
						} else if (birdStatus.sciName == "Motacilla cinerea") {
								cinereaNum++;
						} else {
								return; //ハズレの鳥がいたら今回のトロフィー取得は無理
						}
				}
        
        
				//条件に合致していたらトロフィーゲットー
				if (wagtailTotalNum > 0 && grandisNum > 0 && cinereaNum > 0) {
						// Needs at least one alba form, one Motacilla grandis and one Motacilla
						// cinerea on the ground. For example, 1 lugens, 1 grandis and 2 cinerea
						// pass, while 2 lugens and 2 grandis without cinerea fail.
						ti.trophyAchieve (InventoryTrophy.Motacilla);
				}
		}

    /*-----------------------------------
     * 個別条件⑱：瑠璃色三種そろったらゲット
     * ------------------------------------
     * */
		public virtual void  BlueBirds ()
		{
				// Reads stored observation values, not the scene, so the three male entries may
				// have been seen at different times. The test > 1 is the same 2-or-more rule as in
				// checkUnlockBirdTrophy.
				if (bi.getBirdValue (InventoryBird.Tarsiger_cyanurus_M) > 1
						&& bi.getBirdValue (InventoryBird.Cyanoptila_cyanomelana_M) > 1
						&& bi.getBirdValue (InventoryBird.Luscinia_cyane_M) > 1) {
						ti.trophyAchieve (InventoryTrophy.BlueBirds);
				}
		}

    /*-----------------------------------
     * 個別条件⑱：ホオアカとホオジロが同時にさえずる
     * ------------------------------------
     * */
		public virtual void  Emberiza ()
		{
				int cioidesCount = 0;
				int fucataCount = 0;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						//今なにしてるか確認してツイートしている以外は飛ばす
						string action = b [i].getActionStatus ();
						// Only birds whose action status is SpecialTweet at this moment count, so
						// both species must be in that state during the same scan.
						if (action != "SpecialTweet") {
								continue;
						}
            // Writes the action string to the Unity console for each bird that passes the filter.
            print(action);
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));
						
						//ホオジロとホオアカを数える
						if (birdStatus.sciName == "Emberiza cioides") {
								cioidesCount++;
						} else if (birdStatus.sciName == "Emberiza fucata") {
								fucataCount++;
						}
				}
				//条件に合致していたらトロフィーゲットー

				if (cioidesCount > 0 && fucataCount > 0) {
						// One bird of each species is enough. Extra birds of one species cannot
						// make up for the other.
						ti.trophyAchieve (InventoryTrophy.Emberiza);
				}
		}

    /*-----------------------------------
     * 個別条件⑱：カラ類、エナガ、メジロ、ゴジュウカラの混群を観察する
     * ------------------------------------
     * */
		public virtual void  Feeding_Party ()
		{
				int birdCount = 0;
				int groupCount = 0;
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();
				// One flag per group: Parus minor, Poecile montanus, both Poecile varius forms
				// together, Aegithalos caudatus, Zosterops japonicus and Sitta europaea. birdCount
				// counts every matching bird, while groupSeen records only presence.
				bool[] groupSeen = new bool[6];

				for (int i = 0; i < b.Length; i++) {
						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));

						if (birdStatus.sciName == "Parus minor") {
								birdCount++;
								groupSeen [0] = true;
						} else if (birdStatus.sciName == "Poecile montanus") {
								birdCount++;
								groupSeen [1] = true;
						} else if (birdStatus.sciName == "Poecile varius varius" || birdStatus.sciName == "Poecile varius owstoni") {
								birdCount++;
								groupSeen [2] = true;
						} else if (birdStatus.sciName == "Aegithalos caudatus") {
								birdCount++;
								groupSeen [3] = true;
						} else if (birdStatus.sciName == "Zosterops japonicus") {
								birdCount++;
								groupSeen [4] = true;
						} else if (birdStatus.sciName == "Sitta europaea") {
								birdCount++;
								groupSeen [5] = true;
						}
				}

				// Turns the flags into the number of distinct groups, from 0 to 6.
				for (int i = 0; i < groupSeen.Length; i++) {
						if (groupSeen [i])
								groupCount++;
				}

				// birdCount counts birds and groupCount counts distinct groups. For example 4 Parus
				// minor and 2 Zosterops japonicus give 6 birds in only 2 groups, so this fails
				// until a third group appears.
				if (birdCount >= 6 && groupCount >= 3) {		
						ti.trophyAchieve (InventoryTrophy.Feeding_Party);
				}
		}

    /*-----------------------------------
     * 個別条件⑱：エナガの採餌を観察する
     * ------------------------------------
     * */
		public virtual void  Aegithalos_caudatus (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Aegithalos_caudatus);
				return;
		}

    /*-----------------------------------
     * 個別条件⑱：2羽以上のオナガが同時に鳴く
     * ------------------------------------
     * */
		public virtual void  Cyanopica_cyanus ()
		{
				int cyanopicaCount = 0;

				//条件に合致する鳥の数を数える
				BirdController[] b = birdFolder.transform.GetComponentsInChildren<BirdController> ();

				//配列の数だけループ
				for (int i = 0; i < b.Length; i++) {
						//今なにしてるか確認してツイートしている以外は飛ばす
						string action = b [i].getActionStatus ();
						// Filters on Tweet, a different status string from the SpecialTweet used
						// by Emberiza, so a bird in SpecialTweet is not counted here.
						if (action != "Tweet")
								continue;

						BirdStatus birdStatus = (BirdStatus)b [i].gameObject.GetComponent (typeof(BirdStatus));

						if (birdStatus.sciName == "Cyanopica cyanus")
								cyanopicaCount++;
				}

				// Two or more calling at once award it. One calling bird among silent ones does
				// not.
				if (cyanopicaCount >= 2)
						ti.trophyAchieve (InventoryTrophy.Cyanopica_cyanus);
		}

    /*-----------------------------------
     * 個別条件14：くちばし笛が鳴って専用アイテム取得
     * ------------------------------------
     * */
		public virtual void  Pyrrhula_pyrrhula (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Pyrrhula_pyrrhula);
				return;
		}

    /*-----------------------------------
     * 個別条件⑱：ゴジュウカラが逆さになると専用アイテム取得
     * ------------------------------------
     * */
		public virtual void  Sitta_europaea (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Sitta_europaea);
				return;
		}

    /*-----------------------------------
     * 個別条件⑭：あすこでキクイタダキがエサを取ると専用アイテム取得
     * ------------------------------------
     * */
		public virtual void  Regulus_regulus (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Regulus_regulus);
				return;
		}

    /*-----------------------------------
     * 個別条件⑭：あすこでキビタキがエサを取ると専用アイテム取得
     * ------------------------------------
     * */
		public virtual void  Ficedula_narcissina (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Ficedula_narcissina);
				return;
		}

    /*-----------------------------------
     * 個別条件⑪：コゲラのドラミングを観察する
     * -----------------------------------
     * */
		public virtual void Dendrocopos_kizuki(bool observed) {
        if (!observed) {
            return;
        }

        ti.trophyAchieve(InventoryTrophy.Dendrocopos_kizuki);
        return;
    }

    /*-----------------------------------
     * 個別条件⑪：アカゲラのドラミングを観察する
     * -----------------------------------
     * */
		public virtual void Dendrocopos_major(bool observed) {
        if (!observed) {
            return;
        }

        ti.trophyAchieve(InventoryTrophy.Dendrocopos_major);
        return;
    }

    /*-----------------------------------
     * 個別条件⑪：アオゲラのドラミングを観察する
     * -----------------------------------
     * */
		public virtual void Picus_awokera(bool observed) {
        if (!observed) {
            return;
        }

        ti.trophyAchieve(InventoryTrophy.Picus_awokera);
        return;
    }

    /*-----------------------------------
     * 個別条件26：三鳴鳥のさえずりを観察する
     * ------------------------------------
     * */
		public virtual void  ThreeSingers ()
		{		
				//三種揃ったらゲットー
				if (ti.getTrophyValue (InventoryTrophy.Cyanoptila_cyanomelana) == 3 && ti.getTrophyValue (InventoryTrophy.Luscinia_akahige) == 3 && ti.getTrophyValue (InventoryTrophy.Cettia_diphone) == 3) {
						// No scene data is used. This awards only when called after all three song
						// trophies are at 3, and calling it earlier does nothing.
						ti.trophyAchieve (InventoryTrophy.ThreeSingers);
				}
		}

    /*-----------------------------------
     * 個別条件27：アイテムを取って観察していると取得
     * ------------------------------------
     * */
		public virtual void  Lanius (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Lanius);
				return;
		}

    /*-----------------------------------
     * 個別条件28：アイテムを取って狩りを観察していると取得
     * ------------------------------------
     * */
		public virtual void  Lanius_Hunting (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Lanius_Hunting);
				return;
		}

    /*-----------------------------------
     * 個別条件29：鳴き声を聞かせて専用アイテム取得
     * ------------------------------------
     * */
		public virtual void  Cuculus_poliocephalus (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Cuculus_poliocephalus);
				return;
		}

    /*-----------------------------------
     * 個別条件14：アイテムを取って近づいているとトロフィー
     * ------------------------------------
     * */
		public virtual void  Pitta_nympha (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Pitta_nympha);
				return;
		}

    /*-----------------------------------
     * 個別条件32：狩り中カワセミからアイテム取得
     * ------------------------------------
     * */
		public virtual void  Alcedo_atthis (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Alcedo_atthis);
				return;
		}

    /*-----------------------------------
     * 個別条件33：狩り中アカショウビンからアイテム取得
     * ------------------------------------
     * */
		public virtual void  Halcyon_coromando (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Halcyon_coromando);
				return;
		}

    /*-----------------------------------
     * 個別条件33：狩り中ブッポソウからアイテム取得
     * ------------------------------------
     * */
		public virtual void  Eurystomus_orientalis (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Eurystomus_orientalis);
				return;
		}

    /*-----------------------------------
     * 個別条件28：三階以上でアイテム取得
     * ------------------------------------
     * */
		public virtual void  Terpsiphone_atrocaudata (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Terpsiphone_atrocaudata);
				return;

		}

    /*-----------------------------------
     * 個別条件27：アイテムを取って観察していると取得
     * ------------------------------------
     * */
		public virtual void  Accipiter_gularis (bool observed)
		{
				if (!observed) {
						return;
				}

				//アイテムを取ったトロフィーゲット！
				ti.trophyAchieve (InventoryTrophy.Accipiter_gularis);
				return;
		}

		/// <summary>
		/// Builds each display entry with two keys, Title and Act, which getTrophy callers read.
		/// The Boo.Lang Hash initializers are stored into Hashtable slots, and each run replaces
		/// every listed entry with a new object.
		/// </summary>
		public virtual void  SetTrophy ()
		{
				trophy [(int)InventoryTrophy.Watch1] = new Hash {
						{ "Title", "最初の小鳥" },
						{ "Act", "野鳥を1羽観察する" }
				};
				
				// The Act text names 500 birds, the same threshold watchCountTrophy uses for
				// Watch1000.
				trophy [(int)InventoryTrophy.Watch1000] = new Hash {
						{ "Title", "小鳥の友達" },
						{ "Act", "野鳥を500羽観察する" }
				};
				
				// The Act text gives 2000 birds, matching the Watch10000 tier in watchCountTrophy.
				trophy [(int)InventoryTrophy.Watch10000] = new Hash {
						{ "Title", "小鳥ウォッチャー" },
						{ "Act", "野鳥を2000羽観察する" }
				};
				
				// The Act text gives 5000 birds, matching the last tier in watchCountTrophy.
				trophy [(int)InventoryTrophy.WatchMax] = new Hash {
						{ "Title", "小鳥オタク" },
						{ "Act", "野鳥を5000羽観察する" }
				};
				trophy [(int)InventoryTrophy.OneBirdMax] = new Hash {
						{ "Title", "小鳥ストーカー" },
						{ "Act", "特定の野鳥を500羽観察する" }
				};
				
				trophy [(int)InventoryTrophy.AllBirds] = new Hash {
						{ "Title", "小鳥マスター" },
						{ "Act", "すべての野鳥を観察する" }
				};
				
				// The Act text asks for 20 entries, the count that checkTrophyAchieve compares
				// against before awarding this.
				trophy [(int)InventoryTrophy.Trophy20] = new Hash {
						{ "Title", "フィールドワーカー" },
						{ "Act", "観察記録を20項目達成する" }
				};
				
				// Awarded in checkTrophyAchieve once every counted index is at 3.
				trophy [(int)InventoryTrophy.AllTrophyAchieve] = new Hash {
						{ "Title", "レジェンド・オブ・とりおっち" },
						{ "Act", "観察記録をすべて達成する" }
				};
				
				// The check behind this entry accepts Passer montanus on any of the targets bt0 to
				// bt5.
				trophy [(int)InventoryTrophy.Passer_montanus] = new Hash {
						{ "Title", "鈴なりスズメ" },
						{ "Act", "スズメが4羽木にとまる" }
				};
				
				trophy [(int)InventoryTrophy.Sturnus_cineraceus] = new Hash {
						{ "Title", "押し寄せるムクドリ" },
						{ "Act", "4羽以上のムクドリの群れを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Passer_and_Sturnus] = new Hash {
						{ "Title", "人里の仲良し鳥" },
						{ "Act", "スズメとムクドリの6羽の混群を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Hypsipetes_amaurotis] = new Hash {
						{ "Title", "こずえの絶叫" },
						{ "Act", "ヒヨドリの大きな鳴き声を聞く" }
				};
				
				trophy [(int)InventoryTrophy.Zosterops_japonicus] = new Hash {
						{ "Title", "目白おし" },
						{ "Act", "2羽のメジロが枝にとなりどうし" }
				};
				
				trophy [(int)InventoryTrophy.Troglodytes_troglodytes] = new Hash {
						{ "Title", "王者の求愛" },
						{ "Act", "ミソサザイのさえずりを聞く" }
				};
				
				// Matches the Poecile check: at least two of the three groups and three birds in
				// total.
				trophy [(int)InventoryTrophy.Poecile] = new Hash {
						{ "Title", "カラの集会" },
						{ "Act", "ヤマガラ、シジュウカラ、コガラの2種3羽以上の群れ" }
				};
				
				// The "only" in the Act text corresponds to the early return in Motacilla when any
				// other ground bird is present.
				trophy [(int)InventoryTrophy.Motacilla] = new Hash {
						{ "Title", "水辺に集うセキレイ" },
						{ "Act", "地面にハクセキレイ、セグロセキレイ、キセキレイのみ" }
				};
				
				trophy [(int)InventoryTrophy.Alauda_arvensis] = new Hash {
						{ "Title", "ヒバリの縄張り" },
						{ "Act", "「揚げひばり」を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Emberiza] = new Hash {
						{ "Title", "紅白歌合戦" },
						{ "Act", "ホオアカとホオジロが同時にさえずる" }
				};
				
				trophy [(int)InventoryTrophy.Pyrrhula_pyrrhula] = new Hash {
						{ "Title", "口笛を吹く鳥" },
						{ "Act", "ウソの鳴き声を聞く" }
				};
				
				trophy [(int)InventoryTrophy.Aegithalos_caudatus] = new Hash {
						{ "Title", "飛び交うわたぼうし" },
						{ "Act", "エナガの採餌を観察する" }
				};

				// Matches Feeding_Party: three or more distinct groups and six or more birds.
				trophy [(int)InventoryTrophy.Feeding_Party] = new Hash {
						{ "Title", "小鳥のパーティー" },
						{ "Act", "カラ類、エナガ、メジロ、ゴジュウカラの3種以上6羽の混群" }
				};
				
				trophy [(int)InventoryTrophy.Cyanopica_cyanus] = new Hash {
						{ "Title", "騒がしい貴人" },
						{ "Act", "2羽以上のオナガが同時に鳴く" }
				};
				trophy [(int)InventoryTrophy.Sitta_europaea] = new Hash {
						{ "Title", "樹上の曲芸師" },
						{ "Act", "ゴジュウカラが木の幹に逆さにとまる" }
				};
				
				trophy [(int)InventoryTrophy.Turdus_chrysolaus] = new Hash {
						{ "Title", "下生えの美声" },
						{ "Act", "草むらで鳴くアカハラを観察する" }
				};

				trophy [(int)InventoryTrophy.Monticola_solitarius] = new Hash {
						{ "Title", "断崖の美声" },
						{ "Act", "岩場で鳴くイソヒヨドリを観察する" }
				};
				trophy [(int)InventoryTrophy.Regulus_regulus] = new Hash {
						{ "Title", "空中サッポウ" },
						{ "Act", "キクイタダキの採餌を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Ficedula_narcissina] = new Hash {
						{ "Title", "フライキャッチャー" },
						{ "Act", "キビタキの空中採餌を観察する" }
				};
				// Backed by the three male entries that BlueBirds reads from the bird inventory.
				trophy [(int)InventoryTrophy.BlueBirds] = new Hash {
						{ "Title", "幸せの青い鳥" },
						{ "Act", "『瑠璃』色の鳥3種類を観察する" }
				};
				
				// Awarded by ThreeSingers only after the three song entries below are achieved.
				trophy [(int)InventoryTrophy.ThreeSingers] = new Hash {
						{ "Title", "三鳴鳥のさえずり" },
						{ "Act", "三鳴鳥のさえずりを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Cyanoptila_cyanomelana] = new Hash {
						{ "Title", "幸せを呼ぶ歌声" },
						{ "Act", "オオルリのさえずりを聞く" }
				};
				
				trophy [(int)InventoryTrophy.Luscinia_akahige] = new Hash {
						{ "Title", "馬のいななき" },
						{ "Act", "コマドリのさえずりを聞く" }
				};
				
				trophy [(int)InventoryTrophy.Cettia_diphone] = new Hash {
						{ "Title", "春の訪れ" },
						{ "Act", "ウグイスのさえずりを聞く" }
				};

				trophy [(int)InventoryTrophy.Lanius] = new Hash {
						{ "Title", "縄張りの宣言" },
						{ "Act", "モズの高鳴きを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Lanius_Hunting] = new Hash {
						{ "Title", "小さな猛禽" },
						{ "Act", "モズの狩りを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Cuculus_poliocephalus] = new Hash {
						{ "Title", "万葉の詩" },
						{ "Act", "ホトトギスの鳴き声を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Dendrocopos_kizuki] = new Hash {
						{ "Title", "小さな木こり" },
						{ "Act", "コゲラのドラミングを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Dendrocopos_major] = new Hash {
						{ "Title", "山の木こり" },
						{ "Act", "アカゲラのドラミングを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Picus_awokera] = new Hash {
						{ "Title", "森の木こり" },
						{ "Act", "アオゲラのドラミングを観察する" }
				};

				// Matches Passer_rutilans: at least three Passer montanus plus one male and one
				// female.
				trophy [(int)InventoryTrophy.Passer_rutilans] = new Hash {
						{ "Title", "間違い探し" },
						{ "Act", "3羽以上のスズメの群れに、ニュウナイスズメのオスとメスが交じる" }
				};
				
				trophy [(int)InventoryTrophy.Pitta_nympha] = new Hash {
						{ "Title", "さえずる妖精" },
						{ "Act", "ヤイロチョウのさえずりを聞く" }
				};
				
				trophy [(int)InventoryTrophy.Alcedo_atthis] = new Hash {
						{ "Title", "小さな漁師" },
						{ "Act", "カワセミの狩猟を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Halcyon_coromando] = new Hash {
						{ "Title", "森の猟師" },
						{ "Act", "アカショウビンの狩猟を観察する" }
				};
				
				trophy [(int)InventoryTrophy.Eurystomus_orientalis] = new Hash {
						{ "Title", "霊鳥の正体" },
						{ "Act", "樹上で鳴くブッポウソウを観察する" }
				};
				
				trophy [(int)InventoryTrophy.Terpsiphone_atrocaudata] = new Hash {
						{ "Title", "三つの光" },
						{ "Act", "サンコウチョウのさえずりを聞く" }
				};
				
				trophy [(int)InventoryTrophy.Accipiter_gularis] = new Hash {
						{ "Title", "頭上の恐怖" },
						{ "Act", "ツミの狩猟を観察する" }
				};
		}    
}
