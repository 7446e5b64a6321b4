/*
 * Static helpers for menu and HUD animations. Most of them fetch the object's Animator and play a
 * named state, and many activate the object first; none of them deactivates it. The blur helpers
 * set a material float directly. fadeAnimation and fadeInAnimation step a CanvasGroup's alpha over
 * about two seconds through an iterator that MainProcessLogic runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public static class UIAnimations
{
    public static void topBarSlideIn(GameObject screenToLoad)
	{
        // The object is activated before Play because an Animator on an inactive object does not
        // run.
        screenToLoad.gameObject.SetActive(true);
		var an = screenToLoad.GetComponent<Animator>();
        an.Play("TopPanelAnimationSlideIn");
    }

    public static void topBarSlideOut(GameObject screenToLoad)
    {
        // The slide-out also activates the object, so it can be called on a hidden bar.
        screenToLoad.gameObject.SetActive(true);
        var an = screenToLoad.GetComponent<Animator>();
        an.Play("TopPanelAnimationSlideOut");
    }

    public static void loadScreen(GameObject screenToLoad)
    {
        screenToLoad.gameObject.SetActive(true);
        var an = screenToLoad.GetComponent<Animator>();
        an.Play("MainMenu_slide_in");
    }

    //Unloads whole screen - AnimationEvents
    public static void unloadScreen(GameObject screenToUnload)
    {
        // The object stays active here; nothing in this method hides it once the clip ends.
        var an = screenToUnload.GetComponent<Animator>();
        an.Play("MainMenu_slide_out");
    }

    //OPTIONS ANIMATION - 1 set
    public static void loadScreen2(GameObject screenToLoad)
    {
        screenToLoad.gameObject.SetActive(true);
        var an = screenToLoad.GetComponent<Animator>();
        an.Play("MainMenu_slide_in_settings");
    }

    //UNLOAD whole screen - AnimationEvents
    public static void unloadScreen2(GameObject screenToUnload)
    {
        var an = screenToUnload.GetComponent<Animator>();
        an.Play("MainMenu_slide_out_settings");
    }

    //INTERFACE ANIMATION

    //Element FADE ANIMATION
    //weapon stats, market item, exit button + registration form
    public static void objectFadeIn(GameObject obj)
    {
        obj.gameObject.SetActive(true);
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_fade_in");
    }

    public static void objectFadeOut(GameObject obj)
    {
        // Unlike the fade-in, this neither activates nor deactivates the object.
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_fade_out");
    }

    //Element Slide animations
    //Base slide animation, credits, play mode buttons, main menu buttons, 'coming soon'
    public static void objectSlideRight(GameObject obj)
    {
        obj.gameObject.SetActive(true);
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_slide_right");
    }

    public static void objectSlideLeft(GameObject obj)
    {
        // Unlike the other helpers, this calls SetActive on obj directly; obj.gameObject refers to
        // the same object.
        obj.SetActive(true);
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_slide_left");
    }

    //Element Fade Animaion - ALPHA ONLY
    //No delay to animation
    public static void objectFadeInAlpha(GameObject obj)
    {
        obj.gameObject.SetActive(true);
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_fade_in_alpha_only");
    }

    public static void objectFadeOutAlpha(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_fade_out_alpha_only");
    }

    //Element BLUR + fade Animation
    //Main menu buttons, Play mode buttons, levels

    public static void objectBlurFadeIn(GameObject obj)
    {
        var image = obj.gameObject.GetComponent<Image>();
        // Mathf.Lerp clamps t to 0..1, so t = 12 returns the end value at once: _Size becomes 6
        // here and 0 in the fade-out, with no gradual change.
        image.material.SetFloat("_Size", Mathf.Lerp(0f, 6f, 12f));
    }

    public static void objectBlurFadeOut(GameObject obj)
    {
        var image = obj.gameObject.GetComponent<Image>();
        image.material.SetFloat("_Size", Mathf.Lerp(6f, 0f, 12f));
    }

    
    //Background
    public static void backgroundBlackFadeIn(GameObject obj)
    {
        // The background, weapon-details, weapon-list and level-selection helpers activate
        // nothing, so their objects must already be active.
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_background");
    }

    public static void backgroundBlackFadeOut(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_background_fade_out");
    }

    public static void weaponDetailsMarketFadeIn(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("WeaponDetails_in");
    }

    public static void weaponDetailsMarketFadeOut(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("WeaponDetails_out");
    }

    public static void weaponListFadeIn(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("WeaponList_in");
    }

    public static void weaponListFadeOut(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("WeaponList_out");
    }

    //Camera animation - select level
    public static void levelSelectionSliderRight(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_level_selection_slide_right");
    }

    public static void levelSelectionSliderLeft(GameObject obj)
    {
        var an = obj.GetComponent<Animator>();
        an.Play("MainMenu_level_selection_slide_left");
    }
	
	 //Loading Fade
    public static void fadeAnimation(GameObject obj)
    {
        // A static class cannot call StartCoroutine, so the iterator is passed to
        // MainProcessLogic.instance.ExecuteThread.
        MainProcessLogic.instance.ExecuteThread(doFade(obj));

    }

    public static void fadeInAnimation(GameObject obj)
    {
        MainProcessLogic.instance.ExecuteThread(doFadeIn(obj));

    }
	
    static IEnumerator doFade(GameObject obj)
    {
        var canvasGroup = obj.GetComponent<CanvasGroup>();

        // Alpha drops by deltaTime / 2 each frame, so going from 1 to 0 takes about two seconds;
        // at 60 fps that is about 0.0083 per frame.
        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.deltaTime / 2;
            yield return null;
        }

        // Input is cut only after the fade is finished, so the group stays clickable while it
        // fades; blocksRaycasts is left as it is.
        canvasGroup.interactable = false;

        yield return null;
    }

    static IEnumerator doFadeIn(GameObject obj)
    {
        var canvasGroup = obj.GetComponent<CanvasGroup>();

        while (canvasGroup.alpha < 1)
        {
            // This mirrors doFade, raising alpha by deltaTime / 2 per frame until it reaches 1,
            // which takes about two seconds.
            canvasGroup.alpha += Time.deltaTime / 2;
            yield return null;
        }

        // Once faded in, the group takes input again.
        canvasGroup.interactable = true;

        yield return null;
    }

}
