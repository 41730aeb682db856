/*
 * Drives the background of a region-scrolling menu. It paints each region's background pieces from
 * the chosen planet skin, keeps the game objects and UFO aligned with a background while the
 * scroll snap moves, and animates a region change. Init must run first, because it caches the
 * transforms, the right-screen-edge offset and the current region, and then calls ChangeArt. Later
 * planet choices repaint through the PlanetChosen subscription. StartChangeRegion scales and fades
 * in the top image, and EndChange copies the under sprite up, resets colors and scales, then
 * raises BackGroundChangedEvent once and drops its handlers.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class BackGroundChangerScript : MonoBehaviour
{
    public event Action BackGroundChangedEvent;

    [SerializeField]
    private Image backGroundAboveImage;

    [SerializeField]
    private Image backGroundUnderImage;

    private Transform backGroundAboveTransfrom;
    private Transform backGroundUnderTransfrom;

    [SerializeField]
    private Transform[] backgrounds;

    [SerializeField]
    private Transform contentBg;

    [SerializeField]
    private Transform gameObjectsTransform;

    [SerializeField]
    private Transform ufoTransform;

    [SerializeField]
    private Ease easeAnimate;

    [SerializeField]
    private HorizontalScrollSnap horizontalScrollSnap;

    private int currRegion;
    private int followingRegion;


    private float shift;
    private void Subscribe(){
        PlayerData.PlayerStatisticData.PlanetChosen += ChangeArt;
    }

    public void Init()
    {
        // Each call adds another PlanetChosen handler, so one Init per instance keeps ChangeArt
        // from running several times per choice.
        Subscribe();

        // This is the main camera's world x of the screen's right edge at depth 10; Update adds it
        // to a background's x.
        shift = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10)).x;

        currRegion = PlayerData.ActualRegion;
        backGroundAboveTransfrom = backGroundAboveImage.transform;
        backGroundUnderTransfrom = backGroundUnderImage.transform;

        backGroundAboveImage.enabled = false;
        backGroundUnderImage.enabled = false;

        ChangeArt();
    }

    public void StartChangeRegion(int idNewRegion, bool withAnim = false, float timeAnim = 0.5f)
    {
        // Without withAnim the call does nothing, not even EndChange, so any waiting
        // BackGroundChangedEvent handlers stay attached.
        if (!withAnim)
            return; 

        // For the same region the tween is skipped but the change is still finished, so
        // subscribers are still called.
        if (PlayerData.ActualRegion == idNewRegion)
        {
            EndChange();
            return;
        } 
        currRegion = PlayerData.ActualRegion;

        followingRegion = idNewRegion;
        
        // The top image's scale, the game objects' scale and the top image's alpha all go to 1
        // together over timeAnim with the serialized ease.
        Sequence bgChange = DOTween.Sequence().SetEase(easeAnimate);
        bgChange.Append(backGroundAboveTransfrom.DOScale(1, timeAnim));
        bgChange.Join(gameObjectsTransform.DOScale(1, timeAnim));
        bgChange.Join(backGroundAboveImage.DOFade(1, timeAnim));

        bgChange.OnComplete(EndChange);

    }

    private void EndChange()
    {
        backGroundAboveImage.sprite = backGroundUnderImage.sprite;
        backGroundAboveImage.color = backGroundUnderImage.color = Color.white;
        gameObjectsTransform.localScale = backGroundUnderTransfrom.localScale = backGroundAboveTransfrom.localScale = Vector3.one;
        if (BackGroundChangedEvent != null)
            BackGroundChangedEvent();
        // Clearing after invoking makes every handler one-shot, so callers must subscribe again
        // for the next change.
        BackGroundChangedEvent = null;
    }

    private void Update()
    {
        if (horizontalScrollSnap._moveStarted)
        {
            // While the scroll runs, the objects and UFO follow the current region's background as
            // long as the following one sits right of x 7.1, and after that they follow the
            // following one.
            if (backgrounds[followingRegion].transform.position.x > 7.1f)
            {
                gameObjectsTransform.localPosition = new Vector3(backgrounds[currRegion].transform.position.x + shift, gameObjectsTransform.localPosition.y, gameObjectsTransform.localPosition.z);
                ufoTransform.localPosition = new Vector3(backgrounds[currRegion].transform.position.x + shift, ufoTransform.localPosition.y, ufoTransform.localPosition.z);

            }
            else
            {
                gameObjectsTransform.localPosition = new Vector3(backgrounds[followingRegion].transform.position.x + shift, gameObjectsTransform.localPosition.y, gameObjectsTransform.localPosition.z);
                ufoTransform.localPosition = new Vector3(backgrounds[followingRegion].transform.position.x + shift, ufoTransform.localPosition.y, ufoTransform.localPosition.z);
            }

        }
    }

    public void ChangeArt()
    {
        // Walks every background except the last one. Child Image j of background i gets visual
        // part j of the skin chosen for system i, taken from planet system info 0.
        for (int i = 0; i < backgrounds.Length - 1; ++i)
        {
            var images = backgrounds[i].GetComponentsInChildren<Image>();
            int idPlanetSkin = PlayerData.PlayerStatisticData.GetChosenPlanetOnSystem(i);
            for (int j = 0; j < images.Length; ++j)
                images[j].sprite = CatsAndUniversesDB.GetPlanetSystemInfo(0)[i].Planets[idPlanetSkin].RegionVisualParts[j];
        }
    }
}
