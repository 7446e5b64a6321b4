/*
 * Remembers hiding zones recently left and refuses each one until five seconds after its exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideZoneLastTimeVerifier {

    class HideZoneElement
    {
        public float lastTimeExit;
        public GameObject zoneObj;
        public HideZoneElement(GameObject _gameObject)
        {
            lastTimeExit = Time.time;
            zoneObj = _gameObject;
        }

    }

    const float EXIT_FROM_ZONE_DELAY = 5f;
        
    List<HideZoneElement> zones;

    public HideZoneLastTimeVerifier()
    {
        zones = new List<HideZoneElement>();
    }

    public bool CanToUseThisZone(GameObject _zone)
    {
        for (int i=0;i<zones.Count;i++)
        {
            // Expired entries are pruned first; after an exit at 10 seconds the zone stays refused
            // through 15 and is allowed after.
            if(zones[i].lastTimeExit + EXIT_FROM_ZONE_DELAY < Time.time)
            {
                zones.RemoveAt(i);
                // Step back so the element shifted into the removed slot is still checked.
                i--;
            }
        }

        foreach (HideZoneElement item in zones)
        {
            if(item.zoneObj == _zone)
            {
                return false;
            }
        }
        return true;
    }

    public void ExitFromZone(GameObject _hidingPlace)
    {
        // Each exit adds an entry, so repeated exits of one zone expire separately.
        zones.Add(new HideZoneElement(_hidingPlace));
    }
}
