// Stand-in for the UI-extensions asset pieces the game uses: TextPic (links in text) and HorizontalScrollSnap (paged scroll).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text, IPointerClickHandler
    {
        [System.Serializable]
        public class HrefClickEvent : UnityEvent<string> { }

        [SerializeField] private HrefClickEvent m_OnHrefClick = new HrefClickEvent();

        public HrefClickEvent onHrefClick { get { return m_OnHrefClick; } set { m_OnHrefClick = value; } }

        // A tap on the link named hrefName (the asset finds it from the touched glyphs).
        public void ClickHref(string hrefName)
        {
            m_OnHrefClick.Invoke(hrefName);
        }

        // The text is laid out on one line across the rect, each shown character as wide as the
        // others; a tap on a character inside <a href=NAME>...</a> is a tap on that link.
        public void OnPointerClick(PointerEventData eventData)
        {
            var corners = new Vector3[4];
            ((RectTransform)transform).GetWorldCorners(corners);
            string shown = Regex.Replace(text, "<[^>]*>", "");
            int index = (int)((eventData.position.x - corners[0].x) / (corners[2].x - corners[0].x) * shown.Length);
            foreach (Match link in Regex.Matches(text, "<a href=([^>]+)>(.*?)</a>"))
            {
                int start = Regex.Replace(text.Substring(0, link.Index), "<[^>]*>", "").Length;
                if (index >= start && index < start + link.Groups[2].Length)
                    ClickHref(link.Groups[1].Value);
            }
        }
    }
}

// The pages are this object's children; a horizontal swipe turns to the next or previous one.
public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private int _currentScreen;

    public int CurrentScreen()
    {
        return _currentScreen;
    }

    public void GoToScreen(int screenIndex)
    {
        _currentScreen = Mathf.Clamp(screenIndex, 0, transform.childCount - 1);
    }

    public void NextScreen()
    {
        GoToScreen(_currentScreen + 1);
    }

    public void PreviousScreen()
    {
        GoToScreen(_currentScreen - 1);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.position.x < eventData.pressPosition.x)
            NextScreen();
        else if (eventData.position.x > eventData.pressPosition.x)
            PreviousScreen();
    }
}
