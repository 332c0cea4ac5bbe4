/*
 * Runs one bird species' behaviours as overrides of BirdController coroutines. Start attaches two
 * particle effects to the bird and launches init. Tweet uses one random roll to choose Habit,
 * SpecialTweet or TweetAction. Eat spawns a butterfly, flies at it, destroys it and then chains
 * Back and Turn to return. SpecialAction and Eat play the particle fields that Start sets, so
 * Start must run before either of them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サンコウチョウ
/// </summary>
[System.Serializable]
public class Terpsiphone_atrocaudata : BirdController {
    // ホバリング姿勢の位置
    public Vector3 hoveringPos;

    // 虫
    private GameObject butterfly;
    // 虫コントローラ
    private ButterflyController butterflyController;
    // つつきパーティクル
    private ParticleSystem peckParticle;
    // さえずりパーティクル
    private ParticleSystem saezuriParticle; 
    // 尾のメッシュ
    private MeshRenderer tailMesh;

    // アイテムインベントリ
    public ItemInventory ii;

	/// <summary>
	/// スタート処理
	/// </summary>
	public override void Start() {
        // パーティクルロード
        GameObject particleObj = (GameObject)Instantiate(Resources.Load("Particle/ThreeLightsPrefab", typeof(GameObject)),
            transform.position + new Vector3(0,0.9f,0.8f), Quaternion.Euler(270, 0, 0));
        // Making the effect a child of the bird keeps it at the same offset as the bird moves.
        particleObj.transform.parent = this.transform;
        saezuriParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));

        // パーティクルロード
        particleObj = (GameObject)Instantiate(Resources.Load("Particle/PeckPrefab", typeof(GameObject)),
            transform.position + new Vector3(0, 0.8f, 0.8f), Quaternion.Euler(270, 0, 0));
        particleObj.transform.parent = this.transform;
        peckParticle = (ParticleSystem)particleObj.GetComponent(typeof(ParticleSystem));
        // The local is reused for the second effect, so the first one's reference has already been
        // stored in saezuriParticle.
        particleObj = null;

        StartCoroutine(init());
	}

	/// <summary>
	/// さえずり開始ルーチン
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Tweet() {
        moveDir = Vector3.zero;
        // With tweetRate 0.7, a roll of 0.8 runs Habit, 0.15 runs SpecialTweet for a male and
        // TweetAction for a female, 0.05 runs SpecialTweet for either sex, and 0.5 runs
        // TweetAction.
        float actRnd = Random.Range(0.0f,1.0f);
        if ( actRnd > status.tweetRate ) {
            yield return StartCoroutine(Habit());
            yield break;
        } else if ( actRnd < 0.2f ) {
            // オスの場合
            if ( status.getBirdSex() == SexTypes.M ) {
                yield return StartCoroutine(SpecialTweet());
                yield break;
            } else {
                if ( actRnd < 0.1f ) {
                    yield return StartCoroutine(SpecialTweet());
                    yield break;
                }
            }
        }

        yield return StartCoroutine(TweetAction());
        yield return null;
	}

	/// <summary>
	/// スペシャルさえずり
	/// </summary>
	/// <returns></returns>
	public override IEnumerator SpecialTweet() {
        trophyController.Terpsiphone_atrocaudata(true);

        int cnt = 0;
        // Runs SpecialAction three times back to back, which is about three seconds of display.
        while ( cnt < 3 ) {
            cnt++;
            yield return StartCoroutine(SpecialAction());
        }
        yield return null;
	}

	/// <summary>
	/// スペシャルアクション
	/// </summary>
	/// <returns></returns>
	public override IEnumerator SpecialAction() {
        animation.wrapMode = WrapMode.Once;
        saezuriParticle.Play();

        float cnt = 0;
        // The loop adds up frame time, so the particle stays on for about one second whatever the
        // frame rate.
        while ( cnt < 1) {
            cnt += Time.deltaTime;
            animation.Play("SpecialAction");
            yield return null;
        }

        saezuriParticle.Stop();

        yield return null;
	}

	/// <summary>
	/// 食事呼び出し
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Eat() {
        // 地面はスルー
        if(standPos == "Ground") yield break;

        // 現在のインベントリを取得
        ii = (ItemInventory)gameController.GetComponent(typeof(ItemInventory));
        // 虫を既に捕らえている場合
        if (ii.itemInventory[(int)InventoryItem.BUSH] <= 1) {
            // Eatアクション開始
            actionStatus = "Eat";
            moveDir = Vector3.zero;
            animation.wrapMode = WrapMode.Once;
            animation.Play("Eat");
            yield return new WaitForSeconds(0.5f);
            yield break;
        }

        // hoveringPosを調整
        if ( hitTarget.name != "bt0" && hitTarget.name != "bt6" ) {
            hoveringPos = gameObject.transform.position + transform.forward * 3;
        } else {
            hoveringPos = gameObject.transform.position - Vector3.forward * 3;
        }
        hoveringPos.y = hoveringPos.y + 1;

        // 虫ターゲット位置を調整
        Vector3 butterflyTarget = hoveringPos;
        // The butterfly aims 0.8 above the hover point, so 1.8 above the bird's height.
        butterflyTarget.y = butterflyTarget.y + 0.8f;
        
        // 虫を発射
        float rndU;
        float rndR;
        // On a branch the butterfly can spawn up to 1 unit below the bird, and elsewhere 0.5 to
        // 1.5 above. The integer Random.Range excludes its max, so rndR is -2, -1, 0 or 1.
        if ( standPos == "Branch" ) {
            rndU = Random.Range(-1.0f, 1.5f);
        } else {
            rndU = Random.Range(0.5f, 1.5f);
        }
        rndR = Random.Range(-2, 2);
        butterfly = (GameObject)Instantiate(Resources.Load("Others/ButterflyPrefab", typeof(GameObject)),
            transform.position - transform.forward + transform.up * rndU + transform.right * rndR,
            Quaternion.identity);
        // Giving it the bird's parent keeps the butterfly from moving with the bird.
        butterfly.transform.parent = transform.parent;
        butterflyController = (ButterflyController)butterfly.GetComponent(typeof(ButterflyController));
        butterflyController.transform.LookAt(butterflyTarget);
        butterflyController.setTargetPos(butterflyTarget);

        // 虫待機アニメーション
        animation.wrapMode = WrapMode.Once;
        animation.Play("CatchWait");
        // The wait scales with distance: a target 4 units away gives 2 seconds.
        yield return new WaitForSeconds(Vector3.Distance(butterflyTarget, transform.position) * 0.5f);

        // 虫に向かって飛ぶ
        isFlying = true;
        // This layer is set while flying. The abort path below sets 9, and Back sets 10 on
        // arrival.
        gameObject.layer = 15;
        controller.transform.LookAt(hoveringPos);
        animation.wrapMode = WrapMode.Loop;
        animation.Play("Flap");

        // 重力を無視させる
        gravity = 0;

        bool meet = false;
        float dist = 0;
        // The prey point is fixed once, at 0.5 below and 0.5 ahead of the butterfly at this
        // moment, and is not updated as the butterfly moves.
        Vector3 preyPos = butterfly.transform.position - new Vector3(0, 0.5f, 0) + butterfly.transform.forward * 0.5f;
        controller.transform.LookAt(preyPos);

        dist = Vector3.Distance(preyPos, transform.position);
        // 距離が悪い場合は最初から飛ばない
        if ( dist > 6 ) {
            isFlying = false;
            gameObject.layer = 9;
            yield break;
        }

        while ( isFlying ) {
            dropBirdShadow();

            // ホバリングするためにforwardベクトル
            moveDir = transform.TransformDirection(Vector3.forward * 6);

            dist = Vector3.Distance(preyPos, transform.position);

            // 虫に近い場合は捕獲動作をする
            if ( dist <= 1.2f ) {
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade("FlyCatch", 0.1f);
                if ( dist <= 0.5f ) {
                    peckParticle.Play();
                    moveDir = Vector3.zero;
                    meet = true;
                    isFlying = false;
                    yield return new WaitForSeconds(0.1f);
                    break;
                }
            } else if ( dist > 5 ) {
                isFlying = false;
                break;
            }

            yield return null;
        }


        // Reached whether or not the catch happened, so the butterfly is removed either way.
        Destroy(butterfly);

        peckParticle.Stop();

        // すぐに戻る
        yield return StartCoroutine(Back());
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Turn());
        yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// 縄張りから戻る
	/// </summary>
	/// <returns></returns>
	public override IEnumerator Back() {
        // 飛ぶアニメーション
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("Flap");
        bool isBack = false;
        float dist = 0;

        // The bird faces targetPos once. moveDir is then set from that facing and only shrinks, so
        // it is not re-aimed on the way.
        controller.transform.LookAt(targetPos);

        // 戻るので前に飛ぶ
        moveDir = transform.TransformDirection(Vector3.forward * 4);
                
        while (!isBack) {
            dropBirdShadow();
            dist = Vector3.Distance(targetPos, transform.position);
            if (dist <= 1.2f) {
                gameObject.layer = 10;
                // 戻るための方向設定
                Quaternion rotation = transform.localRotation;
                // Sets the rotation's x and z components to zero and lerps toward it at
                // deltaTime*12 to level the bird. Lerp normalizes the result.
                rotation.x = Quaternion.identity.x;
                rotation.z = Quaternion.identity.z;
                controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 12);

                // 徐々に減速
                moveDir = moveDir - moveDir * Time.deltaTime * 2;

                // グライドアニメーション
                animation.wrapMode = WrapMode.Loop;
                animation.CrossFade("Flap", 0.1f);

                // Landing runs within 0.3, but the loop ends only if the controller is grounded
                // afterward. Otherwise it keeps trying.
                if (dist <= 0.3f) {
                    yield return StartCoroutine(Landing());
                    if (controller.isGrounded) {
                        moveDir = Vector3.zero;
                        isBack = true;
                        break;
                    }
                }
            }
            yield return null;
        }
        yield return null;
	}

	/// <summary>
	/// 方向取得ロジック
	/// </summary>
	/// <param name="q"></param>
	/// <param name="axis"></param>
	/// <param name="direction"></param>
	/// <returns></returns>
	public override Quaternion getLookDirection(Quaternion q, Vector3 axis, Vector3 direction) {
        // Turns q by the angle between its rotated axis and direction, about their cross product,
        // so that axis ends up along direction. With q identity, axis forward and direction right,
        // the cross product is up and the angle is 90°.
        Vector3 rotatedAxis = q * axis;
        Vector3 cross = Vector3.Cross(rotatedAxis, direction);
        float angle = Vector3.Angle(rotatedAxis, direction);
        return Quaternion.AngleAxis(angle, cross) * q;
	}
}
