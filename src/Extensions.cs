using System;
using System.Collections;
using UnityEngine;

public enum TimeType
{
    GameTime,
    RealTime
}

public static class Extensions
{
    /// <summary>
    /// Depth-first search below parent for a child with that name, case ignored; null when there is none.
    /// Inactive children and their branches are skipped when includeInactive is false.
    /// </summary>
    public static Transform SearchHierarchyForChild(this Transform parent, string name, bool includeInactive = true)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!includeInactive && !child.gameObject.activeSelf)
                continue;
            if (string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase))
                return child;
            Transform found = child.SearchHierarchyForChild(name, includeInactive);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// A coroutine that waits the given seconds, in scaled game time or in real time, then runs
    /// the action.
    /// </summary>
    public static IEnumerator WaitTime(this Component component, float seconds, Action action, TimeType timeType)
    {
        if (timeType == TimeType.RealTime)
            yield return new WaitForSecondsRealtime(seconds);
        else
            yield return new WaitForSeconds(seconds);
        action();
    }

    public static float Distance(GameObject first, GameObject second)
    {
        return Vector3.Distance(first.transform.position, second.transform.position);
    }

    /// <summary>
    /// "level1" ... "level8": the GameData key of the mission being played (level index 2..9).
    /// </summary>
    public static string GetLevelName()
    {
        return "level" + (MainProcessLogic.instance.postBox.gameData.getLevelIndex() - 1);
    }

    /// <summary>
    /// Plays the clip from pos seconds on.
    /// </summary>
    public static void PlaySound(this AudioSource source, AudioClip clip, float pos = 0)
    {
        source.clip = clip;
        source.time = pos;
        source.Play();
    }

    /// <summary>
    /// Turns the direction by angles.x up/down (negative is up) and angles.y left/right, relative
    /// to the direction itself.
    /// </summary>
    public static Vector3 RotateByAngles(this Vector3 direction, Vector2 angles)
    {
        Quaternion look = Quaternion.LookRotation(direction);
        return look * Quaternion.Euler(angles.x, angles.y, 0f) * Vector3.forward * direction.magnitude;
    }
}

public static class RectTransformExtensions
{
    public static Vector2 Vector3to2(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// Places the pivot at pos in the parent's local space.
    /// </summary>
    public static void SetPositionOfPivot(this RectTransform rectTransform, Vector2 pos)
    {
        rectTransform.localPosition = new Vector3(pos.x, pos.y, rectTransform.localPosition.z);
    }
}
