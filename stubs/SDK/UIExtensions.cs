// Stand-in for the UI-extensions asset pieces the game uses: TextPic (links in text) and HorizontalScrollSnap (paged scroll).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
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
