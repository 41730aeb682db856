/*
 * Base for buttons that a hint module can spotlight. It listens to the parent LaboratoryPanel's
 * HighlightOnButtonEvent from Awake until OnDestroy. For its own ButtonType it moves itself under
 * the panel's highlight parent and shows its cursor.
 */
using UnityEngine;

public class ButtonWithAttention : MonoBehaviour
{
    [SerializeField] private ButtonType buttonType;
    [SerializeField] private GameObject attentionObject;
    [SerializeField] private GameObject cursor;
    
    private LaboratoryPanel panel;

    private LaboratoryPanel Panel
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed panel as missing, so the
            // parent lookup runs again.
            if (!panel)
            {
                panel = GetComponentInParent<LaboratoryPanel>();
            }
            return panel;
        }
    }
    
    private void Awake()
    {
        Subcsribe();
        SetCursor(false);
    }

    private void Subcsribe()
    {
        Panel.HintModule.HighlightOnButtonEvent += SetHighlight;
    }

    private void Unsubcsribe()
    {
        Panel.HintModule.HighlightOnButtonEvent -= SetHighlight;
    }

    private void OnDestroy()
    {
        Unsubcsribe();
    }
    
    public bool SetAttention(bool value)
    {
        attentionObject.SetActive(value);
        // The value passed in is returned so callers can use it inside one expression.
        return value;
    }

    public void SetCursor(bool value)
    {
        if (!cursor)
        {
            return;
        }
        
        cursor.SetActive(value);
    }
    
    /// <summary>
    /// A highlight for any other type sends this button back under the panel and hides its cursor,
    /// so only a matching button stays lifted.
    /// </summary>
    private void SetHighlight(ButtonType type, bool active)
    {
        if (type == buttonType)
        {
            transform.SetParent(active ? Panel.ParentHighlight : Panel.transform);
            SetCursor(active);
        }
        else
        {
            transform.SetParent(Panel.transform);
            SetCursor(false);
        }
    }
}
