/*
 * Flies a sprite bubble in an arc from a world position to the horizontal screen center just below
 * a target point, shrinking and dropping behind its siblings for the second half, then hides
 * itself. Flight time and jump height grow with distance measured against twice the target's local
 * height.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    readonly float minNominalAnimTime = 1;
    readonly float rangedAnimTime = 1;
    readonly float defaultJumpPower = 200;

    private Image image;
    private Sequence sequence;

    private Transform myParent;

    private void Awake()
    {
        myParent = transform.parent;
        // The bubble starts hidden; ShowAt activates it.
        gameObject.SetActive(false);
    }

    public void ShowAt(Vector3 pos, Vector3 scale, Sprite sprite, GameObject point)
    {
        gameObject.SetActive(true);
        float pointHeight = point.transform.localPosition.y * 2;
        float distance = (pos - point.transform.position).magnitude; ;
        // Example: a target local y of 200 gives pointHeight 400. From 400 units away the ratio is
        // 1, so the flight lasts 1*1+1 = 2 s and the jump power is 200+200*1.8*1 = 560.
        float animTimeActual = distance / pointHeight * rangedAnimTime + minNominalAnimTime;
        

        GetRenderer().sprite = sprite;
        GetRenderer().color = Color.white;

        transform.localScale = scale * 1.5f;

        transform.position = pos;

        GetRenderer().fillAmount = 1;

        // Any running flight is killed first, so two sequences never move the same transform.
        ClearSequence();

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        sequence = DOTween.Sequence();
        // Append returns the sequence, so the InCubic ease applies to the whole sequence rather
        // than to the jump alone.
        sequence.Append(transform.DOJump(new Vector2(Screen.width / 2, point.transform.position.y -75f), defaultJumpPower + defaultJumpPower * 1.8f * (distance / pointHeight), 1, animTimeActual)).SetEase(Ease.InCubic);
        sequence.Join(transform.DOScale(transform.localScale / 3, animTimeActual * 0.5f).SetDelay(animTimeActual * 0.5f).OnPlay(() =>
            {
                // Reparenting to the grandparent as its first sibling draws the bubble beneath the
                // other children there; the completion handler returns it to its original parent.
                transform.SetParent(myParent.parent);
                transform.SetAsFirstSibling();
            }));
        sequence.OnComplete(() => 
        {
            gameObject.SetActive(false);
            transform.SetParent(myParent);
            ClearSequence();
        });
        sequence.Play();
    }

    private Image GetRenderer()
    {
        if (image == null)
            image = GetComponent<Image>();
        return image;
    }

    public void ClearSequence()
    {
        if (sequence == null)
            return;
        sequence.Kill();
        sequence = null;
    }
}
