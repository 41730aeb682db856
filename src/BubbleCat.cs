/*
 * Caches a cat's sprite, id, position and scale from the cat database for the player's current
 * universe, then applies them to this object's renderer and transform. Call Init before Refresh.
 */
using UnityEngine;

public class BubbleCat : MonoBehaviour
{
   private Vector3 pos;
   private int id;
   private Sprite sprite;
   private Vector3 localScale;

    public void Init (Vector3 pos, int id)
    {
        var catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, id);
        this.sprite = catInfo.CatSprite;
        this.id = id;
        this.pos = pos;
        // The scale is uniform on all axes, so a factor of 2 gives (2, 2, 2).
        this.localScale = Vector3.one * catInfo.ScaleFactorWithMultiply;
    }
    public Vector3 GetPos()
    {
        return pos;
    }
    public Sprite getSprite()
    {
        return sprite;
    }

    public int GetId()
    {
        return id;
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public Vector3 GetLocalScale()
    {
        return localScale;
    }

    public void Refresh()
    {
        SpriteRenderer rend = this.GetComponent<SpriteRenderer>();
        rend.sprite = sprite;
        // Keeps the renderer's existing RGB and sets only alpha, so the cat draws at half opacity.
        rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, 0.5f);
        transform.localPosition = pos;
        transform.localScale = localScale;
    }

    
}
