/*
 * A Button that accepts one click, fires it through OnSubmit and then ignores clicks until
 * clickDelay seconds of GameTime pass through the WaitTime helper.
 */
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    public class UIButtonSingleClick : Button {
        private bool canClick = true;
        public float clickDelay = 0.5f; 

        public override void OnPointerClick(PointerEventData eventData) {
            if (canClick)
            {
                // OnSubmit invokes onClick and shows the pressed transition in place of the base
                // click handling.
                OnSubmit(eventData);
                canClick = false;
                StartCoroutine(this.WaitTime(clickDelay, delegate()
                {
                    canClick = true;
                }, TimeType.GameTime));             
            }
        }

        // when this gameobject enable 
        protected override void OnEnable()
        {
            base.OnEnable();
            // Deactivating the object stops the pending reset coroutine, so enabling it again
            // reopens the button here.
            canClick = true;
        }
    }
}
