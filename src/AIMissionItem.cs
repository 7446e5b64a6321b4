/*
 * Represents one AI mission whose completion is judged by a Timer sized from its type. The timer
 * starts through StartMission or lazily on the first IsMissionComplete call, and
 * GetDebugMissionInfo reports the type and remaining seconds.
 */
using UnityEngine;

public class AIMissionItem
{
    [System.Serializable]
    public class DebugMissionInfo
    {
        public AIMissionsType type;
        public float missionDurationtimer;
    }

    public void GetDebugMissionInfo(ref DebugMissionInfo info)
    {
        try
        {
            info.type = type;
            info.missionDurationtimer = timer.GetCurrentduration();
        }
        catch
        {
            // Before any start the timer is null, so reading its duration throws and both fields
            // fall back to NotAllowed and zero.
            info.type = AIMissionsType.NotAllowed;
            info.missionDurationtimer = 0;
        }
    }

    public AIMissionItem(AIMissionsType _type)
    {
        type = _type;
        timer = null;
    }

    AIMissionsType type;

    float GetMissionDuration(AIMissionsType _type)
    {
        // Types without a case keep this one-second default; SearchForHide, for example, gives a
        // 20 second timer.
        float res = 1;
        switch (_type)
        {
            case AIMissionsType.Wait:
                res = 1;
                break;
            case AIMissionsType.MoveToTarget:
                res = 1;
                break;
            case AIMissionsType.TargetShoot:
                res = 3;
                break;
            case AIMissionsType.HideUnHide:
                res = 1;
                break;
            case AIMissionsType.Idle:
                res = 0.5f;
                break;
            case AIMissionsType.SearchForHide:
                res = 20;
                break;
        }
        return res;
    }

    Timer timer;
    public void StartMission()
    {
        timer = new Timer(GetMissionDuration(type));
    }

    public bool IsMissionComplete()
    {
        // The first check starts the timer and reports unfinished, so completion needs a later
        // call.
        if(timer == null)
        {
            StartMission();
            return false;
        }
        return timer.IsFinished();
    }

    public AIMissionsType GetMissionType()
    {
        return type;
    }
}
