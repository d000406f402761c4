/*
 * Drives the fire-mission crew: a lead, cloned staff, a boss and a truck. SetUpCharacters must run
 * first, because it builds the staff list that StartMission and OnMissionFinished walk.
 * StartMission unloads the boss, raises the ladder and sends the clones to the house door; the
 * ladder's callback then sends the lead to the basket and shows the hose. When the mission ends,
 * the clones leave the door one by one and spread out between the location's bounds, which
 * FireMissionLocation supplies by setting fireMissionLocation in its Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DorteTro.Shared.Extensions;
using UnityEngine;

public class FireMissionCharacterController : MonoBehaviour
{
    private float BOSS_HOPP_OFF_DURATION;

    public TruckMissionBossController boss;

    public FireMissionStaffController staffLead;
        
    public TruckController truck;
        
    public HoseController hose;

    public GameObject staffPrefab;
    public GameObject staffRoot;

    private List<FireMissionStaffController> _staff = new List<FireMissionStaffController>();

    public FireMissionLocation fireMissionLocation;

    public void SetUpCharacters(List<CharacterSkinData> skinData)
    {
        // Clears the staff from an earlier setup: each clone is hidden at once and destroyed.
        foreach (var staffController in _staff)
        {
            staffController.gameObject.SetActive(false);
            Destroy(staffController.gameObject);
        }
        _staff.Clear();

        // Skin 0 goes to the lead, who is not a clone and never enters _staff. Every further skin
        // gets a fresh prefab clone under staffRoot at local origin, so three skins make two
        // clones.
        for (var i = 0; i < skinData.Count; i++)
        {
            if (i == 0)
            {
                staffLead.SetSkin(skinData[i]);
            }
            else
            {
                var newObject = Instantiate(staffPrefab);
                newObject.transform.SetParent(staffRoot.transform);
                newObject.transform.localScale = Vector3.one;
                newObject.transform.localPosition = Vector3.zero;
                newObject.SetActive(true);

                var staffController = newObject.GetComponentInChildren<FireMissionStaffController>();
                staffController.SetSkin(skinData[i]);
                _staff.Add(staffController);
            }
        }
        
        // Boss and truck take only uniform and region from the first skin. With an empty list the
        // staff are cleared, while the lead, boss and truck keep their earlier skins.
        if (skinData.Count > 0)
        {
            boss.SetSkin(new CharacterSkinData
            {
                uniform = skinData[0].uniform,
                region = skinData[0].region
            });
            truck.SetSkin(new CharacterSkinData
            {
                uniform = skinData[0].uniform,
                region = skinData[0].region
            });
        }
    }

    public void StartMission()
    {
        var sequence = DOTween.Sequence();
        
        // The truck unloads the boss at once; one second later the boss, truck, ladder and staff
        // all start in the same callback.
        sequence.AppendCallback(() =>
        {
            truck.HoppOffBoss();
        })
        .AppendInterval(1f)
        .AppendCallback(() =>
        {
            boss.MoveToFinalPosition();
            truck.IdleWithDriver();
            // OnLadderFinished runs only when the ladder move is done; it sends the lead up and
            // shows the hose after the lead arrives.
            truck.MoveLadder(OnLadderFinished);
            StartCoroutine(RunStaffToDoor(fireMissionLocation.doorPosition));
        });
        sequence.Play();
    }

    private IEnumerator RunStaffToDoor(CharacterMovementPosition doorPosition)
    {
        // Only the clones run to the door, half a second apart; the lead goes to the ladder
        // instead.
        foreach (var staff in _staff)
        {
            staff.HoppOffAndRunToHouse(doorPosition);
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnLadderFinished()
    {
        truck.HoppOff();
        staffLead.HoppOffAndRunToLadder(() =>
        {
            hose.SetActive(true);
        });
    }

    public void OnMissionFinished()
    {
        boss.Celebrate();
        StartCoroutine(ExitAndCelebrate(
            fireMissionLocation.doorPosition,
            fireMissionLocation.boundLeft,
            fireMissionLocation.boundRight));
    }

    private IEnumerator ExitAndCelebrate(
        CharacterMovementPosition doorPosition,
        CharacterMovementPosition boundLeft,
        CharacterMovementPosition boundRight)
    {
        // Builds indices 0..n-1 as floats and shuffles them, so each clone gets its own slot in
        // random order.
        var randomNumbers = new List<float>();
        for (int i = 0; i < _staff.Count; i++)
        {
            randomNumbers.Add(i);
        }
        randomNumbers.Shuffle();
        
        for (int i = 0; i < _staff.Count; i++)
        {
            var staff = _staff[i];
            // Slots are spread evenly from the left bound (0) to the right bound (1). With three
            // clones the fractions are 0, 0.5 and 1 in shuffled order; a single clone goes to the
            // midpoint.
            var fraction = _staff.Count > 1 ? randomNumbers[i] / (_staff.Count - 1f) : 0.5f;
            var endPosition = Vector3.Lerp(
                boundLeft.transform.position,
                boundRight.transform.position,
                fraction);
            staff.LeaveHouseAndCelebrate(doorPosition, endPosition);
            
            // A random stagger of 0.2 to 0.8 seconds, so clones leave the door at uneven times.
            yield return new WaitForSeconds(Random.Range(0.2f, 0.8f));
        }
    }
}
