/*
 * Lets sliders set one color channel, and clicks set a random color, on the attached Renderer's
 * material or, without one, on the attached Light.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeColor : MonoBehaviour, IPointerClickHandler {

    void OnEnable() {
    }

    public void SetRed(float value) {
        OnValueChanged(value, 0);
    }

    public void SetGreen(float value) {
        OnValueChanged(value, 1);
    }

    public void SetBlue(float value) {
        OnValueChanged(value, 2);
    }

    /// <summary>
    /// Channel is the Color indexer: 0 red, 1 green, 2 blue. Without a Renderer or Light the white
    /// color is changed and then discarded.
    /// </summary>
    public void OnValueChanged(float value, int channel) {
        Color color = Color.white;
        if (GetComponent<Renderer>() != null) {
            color = GetComponent<Renderer>().material.color;
        }
        else if (GetComponent<Light>() != null) {
            color = GetComponent<Light>().color;
        }
        color[channel] = value;
        if (GetComponent<Renderer>() != null) {
            GetComponent<Renderer>().material.color = color;
        }
        else if (GetComponent<Light>() != null) {
            GetComponent<Light>().color = color;
        }
    }

    /// <summary>
    /// Picks random RGB with alpha fixed at 1; Renderer wins if both components exist.
    /// </summary>
    public void OnPointerClick(PointerEventData data) {
        if (GetComponent<Renderer>() != null) {
            GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1.0f);
        }
        else if (GetComponent<Light>() != null) {
            GetComponent<Light>().color = new Color(Random.value, Random.value, Random.value, 1.0f);
        }
    }
}
