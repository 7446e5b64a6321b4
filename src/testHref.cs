/*
 * Logs the name of each link clicked in the TextPic on the same GameObject. It subscribes while
 * enabled and unsubscribes when disabled, so no handler stays attached.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using Debug = Service.Debug;

public class testHref : MonoBehaviour
{
    public TextPic textPic;

    void Awake()
    {
        textPic = GetComponent<TextPic>();
    }

    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName, false, null);
    }

}
