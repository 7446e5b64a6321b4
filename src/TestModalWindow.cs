/*
 * Gets the modal window instance in Awake and wraps three logging methods as yes, no and cancel
 * UnityActions. It then calls testFuctions, whose body is empty, so none of the actions is handed
 * to the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TestModalWindow : MonoBehaviour {

    //declaring modalPanel
    private AbstractModalWindow modalPanel;
    //declaring actions
    private UnityAction yesAction;
    private UnityAction noAction;
    private UnityAction cancelAction;

    private void Awake()
    {
        //obtaining modalPanel instance
        modalPanel = AbstractModalWindow.Instance();
        //instantiating actions
        yesAction = new UnityAction (testYes);
        noAction = new UnityAction (testNo);
        cancelAction = new UnityAction (testCancel);
        testFuctions();
    }

    public void testFuctions()
    {
    }

    void testYes()
    {
        Debug.Log ("Yeah!");
    }

	void testNo(){
		Debug.Log ("Nope...");
	}

	void testCancel(){
		Debug.Log ("Cancelling...");
	}

}
