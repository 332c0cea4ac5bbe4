/*
 * Bird behaviour that records which numbered branch target it has landed on. Unless that branch's
 * parent is tagged Rock, it then scans the birds sharing its parent for another one of its species
 * sitting on a neighbouring target, and calls MoveSide toward it. Branch and ground triggers set
 * standPos, and searchBuddy reads pos, so the trigger has to run first. MoveSide only prints and
 * returns. TurnFront turns the controller over about one second while the turn animation plays.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Zosterops_japonics : BirdController
{
    private GameObject birdFolder;

    private bool onTrophyAction;

    private int pos;

    public Zosterops_japonics()
    {
    }

    public virtual void Start()
    {
        // The parent object is the folder of birds that searchBuddy scans, so the bird needs a
        // parent.
        birdFolder = transform.parent.gameObject;
        StartCoroutine(init());
    }

    public override void OnCustomTrigger(Collider other)
    {
        print((other.transform.parent).tag);
        if ((other.tag == "BranchTarget"))
        {
            standPos = "Branch";
            // The index comes from hitTarget's name, not from the collider that fired; names
            // outside bt0 to bt7 leave pos at its previous value, which starts at 0.
            string branchName = hitTarget.name;
            if (branchName == "bt0")
            {
                pos = 0;
            }
            else if (branchName == "bt1")
            {
                pos = 1;
            }
            else if (branchName == "bt2")
            {
                pos = 2;
            }
            else if (branchName == "bt3")
            {
                pos = 3;
            }
            else if (branchName == "bt4")
            {
                pos = 4;
            }
            else if (branchName == "bt5")
            {
                pos = 5;
            }
            else if (branchName == "bt6")
            {
                pos = 6;
            }
            else if (branchName == "bt7")
            {
                pos = 7;
            }
            print(pos + "/" + (other.transform.parent).tag);
            // Branches whose parent is tagged Rock set the position but skip the buddy search.
            if ((other.transform.parent).tag != "Rock")
                StartCoroutine(searchBuddy());
        }
        else
        {
            if ((other.tag == "GroundTarget"))
            {
                standPos = "Ground";
            }
        }
    }

    public override IEnumerator searchBuddy()
    {
        #region search
        // The scan includes this bird itself, and birds of other species are skipped by their
        // scientific name.
        BirdController[] birds = birdFolder.transform.GetComponentsInChildren<BirdController>();
        for (int i = 0; i < birds.Length; i++)
        {
            BirdStatus birdStatus = (BirdStatus)birds[i].gameObject.GetComponent(typeof(BirdStatus));
            if ((birdStatus.sciName != "Zosterops japonicus"))
            {
                continue;
            }
            else
            {
                string buddyTarget = birds[i].getHitTarget();
                print(hitTarget.name + "/" + buddyTarget + "/" + pos);
                // Slots 0 and 2 only look right to 1 and 3, and slots 1 and 5 only look left to 0
                // and 4. Slots 3, 4, 6 and 7 check right first, then left. For pos 3, a buddy on
                // bt4 gives MoveSide(1).
                if (pos == 0 || pos == 2)
                {
                    if (buddyTarget == "bt" + (pos + 1))
                    {
                        yield return StartCoroutine(MoveSide(1));
                        // The search stops after the first move.
                        break;
                    }
                }
                else if (pos == 1 || pos == 5)
                {
                    if (buddyTarget == "bt" + (pos - 1))
                    {
                        yield return StartCoroutine(MoveSide(-1));
                        break;
                    }
                }
                else
                {
                    if (buddyTarget == "bt" + (pos + 1))
                    {
                        yield return StartCoroutine(MoveSide(1));
                        break;
                    }
                    else
                    {
                        if (buddyTarget == "bt" + (pos - 1))
                        {
                            yield return StartCoroutine(MoveSide(-1));
                            break;
                        }
                    }
                }
            }
        }
        #endregion
    }

    public override IEnumerator MoveSide(int dir)
    {
        print("SIDE");
        print("WWW");
        yield break;
    }

    public override IEnumerator TurnFront()
    {
        moveDir = Vector3.zero;
        // Targets above 4.2 in height turn 245 degrees, others 180.
        int turnAngle = !(targetPos.y <= 4.2f) ? 245 : 180;
        Quaternion rotation = Quaternion.Euler(transform.localRotation.x, (turnAngle + transform.rotation.y), transform.localRotation.z);
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade(turnAnim);
        // Once the loop passes the clip length minus 0.1 seconds, it crossfades to Idle on every
        // later frame; a clip shorter than 0.1 seconds fades from the first frame.
        float fadeTime = (animation[turnAnim].length - 0.1f);
        float cnt = 0f;
        while (cnt < 1f)
        {
            if (!(cnt <= fadeTime))
                animation.CrossFade("Idle", 0.1f);
            cnt += Time.deltaTime;
            // Each frame moves a fraction of deltaTime times 10 toward the goal, so the rotation
            // eases toward it rather than landing on it exactly.
            controller.transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, (Time.deltaTime * 10f));
            yield return null;
        }
        yield return null;
    }
}
