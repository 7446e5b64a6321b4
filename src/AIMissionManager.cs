/*
 * Decides and runs the queued actions of one AI-controlled character. ChooseMission finds the
 * nearest living enemy of another fraction and a usable hide zone, builds the set of allowed
 * mission types, draws one at random by the weights configured on MobAI, and appends the matching
 * mission items to the queue. ChooseMissionSaved does the same without the defend or follow
 * branch. OneFrameOperation then works each frame on the front item only, removing it when done
 * and driving hide and unhide on RootCharacterController. Both sides share the missions queue,
 * TargetHideZone and the MobAI aim and move targets that ChooseMission sets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = Service.Debug;


public class AIMissionManager
{
    /// <summary>
    /// One configurable entry pairing a mission type with its relative chance. Each type should
    /// appear exactly once, because GetMissionsTypeByWeight leaves out any type with zero or
    /// several entries.
    /// </summary>
    [System.Serializable]
    public class MissionsTypeWeight
    {
        public AIMissionsType _type;
        public float weight;
        /// <summary>
        /// A weight must exceed this value for the SearchForHide branch to walk to a hide zone,
        /// rather than only leave a zone it already occupies.
        /// </summary>
        public static float MIN_THRESHHOLD_FOR_WEIGHT = 0.1f;
    }

    /// <summary>
    /// The same list object as MobAI.missionsTypeWeight, taken in the constructor, so later edits
    /// to that list on the MobAI side are seen here.
    /// </summary>
    List<MissionsTypeWeight> missionsTypeWeight;

    AIMissionsType DebugCachedMissionType = AIMissionsType.NotAllowed;

    RootCharacterController rootController;
    GameObject myGameObject;

    CharacterMain myCharacterMain;

    MobAI myAI;

    /// <summary>
    /// Controls hide-zone reuse: it is asked when picking a zone and when arriving at one, and it
    /// is told when the character leaves a zone.
    /// </summary>
    HideZoneLastTimeVerifier hideZonesLastTimeVerifier;

    /// <summary>
    /// Transform of the zone chosen by the last SearchForHide decision; OneFrameOperation compares
    /// it with the current hiding place to know the character has reached the right zone.
    /// </summary>
    Transform TargetHideZone;


    /// <summary>
    /// The GameObject must carry a MobAI, because its weight list is read here;
    /// RootCharacterController and CharacterMain are used later without null checks.
    /// </summary>
    public AIMissionManager(GameObject _go)
    {
        missions = new MissionList();
        myGameObject = _go;
        rootController = myGameObject.GetComponent<RootCharacterController>();
        myCharacterMain = myGameObject.GetComponent<CharacterMain>();
        myAI = myGameObject.GetComponent<MobAI>();
        hideZonesLastTimeVerifier = new HideZoneLastTimeVerifier();
        missionsTypeWeight = myAI.missionsTypeWeight;
    }

    enum MissionsWeights
    {
        HideOrMove,
        MoveOrShoot,
        Zero,
        One,
        none
    }

    /// <summary>
    /// Queue of missions with the front item at index 0, which also remembers whether the last
    /// hide, move or shoot mission added was SearchForHide. Add and Insert hide the List methods
    /// rather than override them, so the flag is updated only when they are called through a
    /// MissionList reference, and RemoveAt never changes it.
    /// </summary>
    public class MissionList : List<AIMissionItem>
    {
        bool isLastMissionSearchForHide;

        public void Add(AIMissionItem _item)
        {
            ChangeLastMission(_item);
            base.Add(_item);
        }
        public void Insert(int index, AIMissionItem _item)
        {
            ChangeLastMission(_item);
            base.Insert(index, _item);
        }

        /// <summary>
        /// HideUnHide, Wait and Idle leave the flag as it was, so a queued SearchForHide,
        /// HideUnHide, Wait sequence keeps it true until a move or shoot mission is added.
        /// </summary>
        void ChangeLastMission(AIMissionItem _item)
        {
            switch (_item.GetMissionType())
            {
                case AIMissionsType.SearchForHide:
                    isLastMissionSearchForHide = true;
                    break;
                case AIMissionsType.MoveToTarget:
                case AIMissionsType.TargetShoot:
                    isLastMissionSearchForHide = false;
                    break;
            }
        }

        /// <summary>
        /// The mission choice uses this to keep SearchForHide out of the candidate set right after
        /// a hide, so the character moves or shoots before it hides again.
        /// </summary>
        public bool IsLastMissionSearchToHide()
        {
            return isLastMissionSearchForHide;
        }
    }

    public MissionList missions;

    /// <summary>
    /// The decision runs only when the queue is empty or its front item is Idle; any other front
    /// mission is left to OneFrameOperation. The defend branch picks among hide, shoot and move by
    /// weight; the follow branch always queues MoveToTarget toward globalDefendOrFollowTarget.
    /// </summary>
    public void ChooseMission()
    {
        //we already found mission
        if (missions.Count > 0 && missions[0].GetMissionType() != AIMissionsType.Idle)
        {
            return;
        }
        //if we are here, than just do last mission
        if (missions.Count > 0)
        {
            // Only the Idle front item is dropped; anything behind it stays, and new missions are
            // appended after it.
            missions.RemoveAt(0);
        }


        GameObject nearestEnemy = GetNearestEnemy();

        // With no defend target the character fights whatever enemy it finds. With a defend target
        // it fights only an enemy within maxDistanceFromDefendTarget of that target. For example,
        // with a maximum of 10 and an enemy 12 units from the target, the character follows
        // instead of fighting.
        bool isNeedToDefend = true;

        if (myAI.globalDefendOrFollowTarget == null)
        {
            isNeedToDefend = true;//nothing to defend
        }
        else
        if (nearestEnemy == null)
        {
            isNeedToDefend = false; //have target to defend
        }
        else if (Extensions.Distance(nearestEnemy, myAI.globalDefendOrFollowTarget.gameObject) > myAI.maxDistanceFromDefendTarget)
        {
            isNeedToDefend = false; //too far from target
        }
        else
        {
            isNeedToDefend = true; //normal solve.
        }


        if (isNeedToDefend)
        {
            // No enemy in sense range and nothing to follow: the queue stays empty and the choice
            // is tried again on the next call.
            if (nearestEnemy == null)
            {
                return;
            }

            //defend
            myAI.aimTarget = nearestEnemy.transform;

            // myAI.aimTarget must be set before this call, because the hide-zone search measures
            // its angles from aimTarget.
            GameObject nearestHiding = GetNearestHiding(nearestEnemy);

            float distToNearestEnemy = Extensions.Distance(myGameObject, nearestEnemy);
            //mission weights and their manipulations

            List<AIMissionsType> possibleMissionsSet = new List<AIMissionsType>();

            if (nearestHiding != null)//step 1 set hide or noHide mission
            {
                float distToNearestHiding = Extensions.Distance(myGameObject, nearestHiding);

                // Hiding is offered only when a zone is within HidingPlacesRadius and the enemy is
                // still farther away than AngryDistance; a closer enemy leaves only shoot or move.
                if (distToNearestHiding < myAI.HidingPlacesRadius && distToNearestEnemy > myAI.AngryDistance)
                {
                    if (!missions.IsLastMissionSearchToHide())
                    {
                        possibleMissionsSet.Add(AIMissionsType.SearchForHide);
                    }
                }
            }
            // The default move target is the enemy; the SearchForHide branch below may replace it
            // with the zone or with the character's own transform.
            myAI.moveTarget = nearestEnemy.transform;
            if (myAI.IsCloseToFire() && myAI.DoICanToSeeTheTarget())
            {
                possibleMissionsSet.Add(AIMissionsType.TargetShoot);
            }
            // MoveToTarget is always a candidate, so the set passed to the draw is never empty.
            possibleMissionsSet.Add(AIMissionsType.MoveToTarget);

            //choose one of a possibleMissionsSetList
            AIMissionsType chosenMission = GetMissionsTypeByWeight(possibleMissionsSet);

            // Idle, returned when no weight entry matched, fits no case, so nothing is queued and
            // the next call chooses again.
            switch (chosenMission)
            {
                case AIMissionsType.SearchForHide:
                    {
                        // The weight tested here is the one configured for MoveToTarget. Above the
                        // threshold, the queue gets walk to the zone, hide, then wait. Otherwise
                        // the character only unhides, and only when the zone it occupies is the
                        // nearest usable one.
                        if (GetMissionWeight(AIMissionsType.MoveToTarget) > MissionsTypeWeight.MIN_THRESHHOLD_FOR_WEIGHT)
                        {
                            myAI.moveTarget = nearestHiding.transform;
                            TargetHideZone = myAI.moveTarget;
                            missions.Add(new AIMissionItem(AIMissionsType.SearchForHide));
                            missions.Add(new AIMissionItem(AIMissionsType.HideUnHide));
                            missions.Add(new AIMissionItem(AIMissionsType.Wait));
                        }
                        else
                        {
                            //force unhide
                            if (rootController.hidingPlace != null && nearestHiding != null && rootController.hidingPlace == nearestHiding)
                            {
                                myAI.moveTarget = rootController.transform;
                                missions.Add(new AIMissionItem(AIMissionsType.HideUnHide));
                                missions.Add(new AIMissionItem(AIMissionsType.Wait));
                            }
                        }
                        break;
                    }
                case AIMissionsType.TargetShoot:
                    {

                        missions.Add(new AIMissionItem(AIMissionsType.TargetShoot));
                        break;
                    }
                case AIMissionsType.MoveToTarget:
                    {
                        missions.Add(new AIMissionItem(AIMissionsType.MoveToTarget));
                        break;
                    }
            }



        }
        else
        {
            // In the follow branch the nearest enemy, if any, stays the aim target while the
            // character moves toward the followed transform.
            if (nearestEnemy != null)
            {
                myAI.aimTarget = nearestEnemy.transform;
            }
            else
            {
                myAI.aimTarget = null;
            }
            //follow;
            myAI.moveTarget = myAI.globalDefendOrFollowTarget;
            missions.Add(new AIMissionItem(AIMissionsType.MoveToTarget));
        }
    }
    /// <summary>
    /// Makes the same choice as the defend branch of ChooseMission but has no follow target; with
    /// no enemy in range nothing is queued.
    /// </summary>
    public void ChooseMissionSaved()
    {
        //we already found mission
        if (missions.Count > 0 && missions[0].GetMissionType() != AIMissionsType.Idle)
        {
            return;
        }
        //if we are here, than just do last mission
        if (missions.Count > 0)
        {
            missions.RemoveAt(0);
        }

        GameObject nearestEnemy = GetNearestEnemy();

        if (nearestEnemy == null)
        {
            return;
        }

        myAI.aimTarget = nearestEnemy.transform;

        GameObject nearestHiding = GetNearestHiding(nearestEnemy);

        float distToNearestEnemy = Extensions.Distance(myGameObject, nearestEnemy);
        //mission weights and their manipulations

        List<AIMissionsType> possibleMissionsSet = new List<AIMissionsType>();


        if (nearestHiding != null)//step 1 set hide or noHide mission
        {
            //I can to hide into zone
            float distToNearestHiding = Extensions.Distance(myGameObject, nearestHiding);

            if (distToNearestHiding < myAI.HidingPlacesRadius && distToNearestEnemy > myAI.AngryDistance)
            {
                if (!missions.IsLastMissionSearchToHide())
                {
                    possibleMissionsSet.Add(AIMissionsType.SearchForHide);
                }
            }
        }

        myAI.moveTarget = nearestEnemy.transform;
        if (myAI.IsCloseToFire() && myAI.DoICanToSeeTheTarget())
        {
            possibleMissionsSet.Add(AIMissionsType.TargetShoot);
        }
        possibleMissionsSet.Add(AIMissionsType.MoveToTarget);

        //choose one of a possibleMissionsSetList
        AIMissionsType chosenMission = GetMissionsTypeByWeight(possibleMissionsSet);

        switch (chosenMission)
        {
            case AIMissionsType.SearchForHide:
                {
                    if (GetMissionWeight(AIMissionsType.MoveToTarget) > MissionsTypeWeight.MIN_THRESHHOLD_FOR_WEIGHT)
                    {
                        myAI.moveTarget = nearestHiding.transform;
                        TargetHideZone = myAI.moveTarget;
                        missions.Add(new AIMissionItem(AIMissionsType.SearchForHide));
                        missions.Add(new AIMissionItem(AIMissionsType.HideUnHide));
                        missions.Add(new AIMissionItem(AIMissionsType.Wait));
                    }
                    else
                    {
                        //force unhide
                        if (rootController.hidingPlace != null && nearestHiding != null && rootController.hidingPlace == nearestHiding)
                        {
                            myAI.moveTarget = rootController.transform;
                            missions.Add(new AIMissionItem(AIMissionsType.HideUnHide));
                            missions.Add(new AIMissionItem(AIMissionsType.Wait));
                        }
                    }

                    break;
                }
            case AIMissionsType.TargetShoot:
                {
                    missions.Add(new AIMissionItem(AIMissionsType.TargetShoot));
                    break;
                }
            case AIMissionsType.MoveToTarget:
                {
                    missions.Add(new AIMissionItem(AIMissionsType.MoveToTarget));
                    break;
                }
        }
    }

    /// <summary>
    /// Linear search for the first entry of the type. A type with no entry weighs 0, which never
    /// exceeds MIN_THRESHHOLD_FOR_WEIGHT.
    /// </summary>
    float GetMissionWeight(AIMissionsType _missionType)
    {
        foreach (MissionsTypeWeight item in missionsTypeWeight)
        {
            if (item._type == _missionType)
                return item.weight;
        }
        return 0;
    }

    /// <summary>
    /// Roulette-wheel draw: the weights of the candidate types are summed, a random number between
    /// 0 and that sum is drawn, and the first entry whose running total passes it wins. Example:
    /// TargetShoot 2 and MoveToTarget 1 give a sum of 3; a draw of 2.4 fails 2.4 &lt; 0+2, then
    /// passes 2.4 &lt; 2+1, so MoveToTarget wins. If all weights are 0, or no candidate had exactly
    /// one entry, nothing matches and Idle is returned.
    /// </summary>
    AIMissionsType GetMissionsTypeByWeight(List<AIMissionsType> _possibleMissionsSet)
    {
        float maxWeight = 0;
        AIMissionsType maxWeightMissionType = AIMissionsType.Idle;

        if (missionsTypeWeight.Count < 1)
        {
            Debug.LogError("no mission weights set in " + rootController.gameObject.name, true);
            return maxWeightMissionType;
        }

        List<MissionsTypeWeight> listToRaffle = new List<MissionsTypeWeight>();

        //cutoff all items that was not in the mission set
        {
            AIMissionsType currentMissionInSet;
            foreach (AIMissionsType item in _possibleMissionsSet)
            {
                currentMissionInSet = item;
                //find in possible missions
                List<MissionsTypeWeight> foundIt = missionsTypeWeight
                    .Where(curMissWeight => curMissWeight._type == currentMissionInSet)
                    .ToList();
                // A candidate type with no entry, or with duplicate entries, is logged and left
                // out of the draw.
                if (foundIt.Count != 1)
                {
                    Debug.LogError(rootController.name + " wrong missionsSet", true);
                    continue;
                }

                maxWeight += foundIt[0].weight;
                listToRaffle.Add(foundIt[0]);
            }
        }

        float rndNumber = Random.Range(0f, maxWeight);

        float currentWeight = 0;
        // Candidates are walked in the order they were added: SearchForHide, then TargetShoot,
        // then MoveToTarget.
        foreach (MissionsTypeWeight item in listToRaffle)
        {
            if (rndNumber < currentWeight + item.weight)
            {
                maxWeightMissionType = item._type;
                break;
            }
            currentWeight += item.weight;
        }

        return maxWeightMissionType;

    }


    GameObject GetNearestEnemyDebugCap()
    {
        return GameObject.Find("Target");
    }

    /// <summary>
    /// Returns the closest other destroyable object of a different fraction whose state is Alive
    /// and that lies strictly within senseDistance, or null if there is none. A DebugAim set on the
    /// root controller replaces the search.
    /// </summary>
    GameObject GetNearestEnemy()
    {
        //debug
        if (rootController.DebugAim != null)
        {
            return rootController.DebugAim;
        }
        GameObject nearestEnemy = null;
        // Starting the minimum at senseDistance makes the range check part of the nearest-enemy
        // search.
        float minDist = myAI.senseDistance;
        foreach (GameObject otherObject in MainInGameLogic.GetInstance().mainvariables.destroyableObjects.Keys)
        {
            if (myGameObject == otherObject)
            {
                continue;
            }
            if (MainInGameLogic.GetInstance().mainvariables.destroyableObjects[otherObject].GetMyFraction()
                ==
                myCharacterMain.GetMyFraction())
            {
                continue;
            }

            //choose only alive
            if (MainInGameLogic.GetInstance().mainvariables.destroyableObjects[otherObject].GetCurrentCharacterState()
               != CharacterStates.Alive)
            {
                continue;
            }

            float curDist = (otherObject.transform.position - myGameObject.transform.position).magnitude;
            if(curDist < minDist)
            {
                minDist = curDist;
                nearestEnemy = otherObject;
            }
        }
        return nearestEnemy;
    }

    /// <summary>
    /// A candidate zone must admit this character's fraction, pass the facing check from the
    /// character's position, be allowed by the reuse verifier, lie closer to the enemy than the
    /// character does, and face within 30 degrees of the line from the zone to the aim target. Of
    /// those zones, the one nearest the character is returned, or null.
    /// </summary>
    GameObject GetNearestHiding(GameObject _nearestEnemy)
    {
        GameObject nearestObject = null;
        // This bound is never lowered in the loop, so every zone nearer to the enemy than the
        // character qualifies. For example, with the enemy 15 units away, a zone 12 units from the
        // enemy passes and one 18 units away does not.
        float minDist = Extensions.Distance(myGameObject, _nearestEnemy);

        Dictionary<GameObject, HideZone> hideZonesInSense = new Dictionary<GameObject, HideZone>();

        foreach (GameObject otherObject in MainInGameLogic.GetInstance().mainvariables.HideZones.Keys)
        {
            Fraction allowedFraction = MainInGameLogic.GetInstance().mainvariables.HideZones[otherObject].allowedFraction;
            if (allowedFraction != Fraction.All && allowedFraction != myCharacterMain.GetMyFraction())
            {
                continue;
            }

            if (!IsHideZoneDirectionCorrect(otherObject))
            {
                continue;
            }

            if (!hideZonesLastTimeVerifier.CanToUseThisZone(otherObject))
            {
                continue;
            }

            if (Extensions.Distance(_nearestEnemy, otherObject) < minDist)
            {
                // Direction from the zone to the aim target; myAI.aimTarget must already be the
                // enemy.
                Vector3 hideZoneDirection = myAI.aimTarget.position - otherObject.transform.position;
                Vector3 hideZoneFacing = MainInGameLogic.GetInstance().mainvariables.HideZones[otherObject].thisHZdirection;
                float angle = Vector3.Angle(hideZoneDirection, hideZoneFacing);
                if (angle < 30)
                {
                    hideZonesInSense.Add(otherObject, MainInGameLogic.GetInstance().mainvariables.HideZones[otherObject]);
                }
            }
        }

        //choose from nearest 
        float minDistForHideZone = float.PositiveInfinity;

        foreach (GameObject item in hideZonesInSense.Keys)
        {
            float curDistForHideZone = Extensions.Distance(myGameObject, item);
            if (curDistForHideZone < minDistForHideZone)
            {
                minDistForHideZone = curDistForHideZone;
                nearestObject = item;
            }
        }
        return nearestObject;
    }


    /// <summary>
    ///  one frame mech 
    /// </summary>
    public void OneFrameOperation()
    {
        // Works on the front mission only; an empty queue does nothing until ChooseMission adds
        // work.
        if (missions.Count < 1)
            return;

        // A completed front item is dropped and the next one is handled in the same frame.
        if (missions[0].IsMissionComplete())
        {
            missions.RemoveAt(0);

            if (missions.Count < 1)
                return;
        }

        switch (missions[0].GetMissionType())
        {
            case AIMissionsType.SearchForHide:
                {
                    // SearchForHide ends only when the character stands at a usable hiding place
                    // that is the zone chosen for it and that the reuse verifier allows; until
                    // then it stays at the front while the character moves.
                    if (rootController.hidingPlace != null)
                    {
                        bool timerOk = hideZonesLastTimeVerifier.CanToUseThisZone(rootController.hidingPlace);
                        if (rootController.possibleHiding != HideZone.NoHide && timerOk)
                        {
                            if (TargetHideZone == rootController.hidingPlace.transform)
                                missions.RemoveAt(0);
                        }

                    }
                    break;
                }
            case AIMissionsType.HideUnHide:
                {
                    // HideUnHide toggles hiding. A hidden character unhides and its exit is
                    // recorded with the verifier; a visible one hides if a hiding spot is
                    // available. In both cases the item is removed; if neither holds, it stays at
                    // the front.
                    if (rootController.amIHiding)
                    {
                        rootController.ForceUnhide();
                        hideZonesLastTimeVerifier.ExitFromZone(rootController.hidingPlace);
                        missions.RemoveAt(0);
                    }
                    else
                        if (rootController.possibleHiding != HideZone.NoHide)
                    {
                        missions.RemoveAt(0);
                        rootController.Hide();
                    }
                    break;
                }
            case AIMissionsType.Wait:
                {
                    // Wait does nothing here; it leaves the queue only through IsMissionComplete
                    // at the top of this method.
                    break;
                }
            case AIMissionsType.MoveToTarget:
                {
                    // Moving or shooting while hidden first puts an unhide and a wait in front of
                    // this mission.
                    CheckAmIHidingAndExit();
                    break;
                }
            case AIMissionsType.TargetShoot:
                {
                    CheckAmIHidingAndExit();
                    break;
                }
        }
    }

    /// <summary>
    /// Inserting at 0 and 1 lets the current mission resume after them; HideUnHide and Wait do not
    /// change the last-mission flag.
    /// </summary>
    void CheckAmIHidingAndExit()
    {
        if (rootController.amIHiding)
        {
            missions.Insert(0, new AIMissionItem(AIMissionsType.HideUnHide));
            missions.Insert(1, new AIMissionItem(AIMissionsType.Wait));
        }
    }

    /// <summary>
    /// Accepts a zone whose facing is within 40 degrees of the line from the character to the aim
    /// target, so 35 degrees passes and 45 degrees is rejected. The yellow ray is a one-second
    /// debug drawing.
    /// </summary>
    private bool IsHideZoneDirectionCorrect(GameObject _goHideZone)
    {

        Vector3 hideZoneDirection = myAI.aimTarget.position - myAI.transform.position;
        Vector3 hideZoneFacing = _goHideZone.GetComponent<HideZone>().thisHZdirection;
        float angle = Vector3.Angle(hideZoneDirection, hideZoneFacing);
        UnityEngine.Debug.DrawRay(myAI.transform.position, hideZoneDirection, Color.yellow, 1);
        if (angle > 40)
        {
            return false;
        }
        return true;
    }
}
