/*
 * Scrolls a tiled RawImage by shifting its uvRect offset at speeds read each frame from two
 * sliders, and saves each slider's value to PlayerPrefs when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiledImageAnimator : MonoBehaviour
{
    public RawImage TiledImage;
    public Slider XScrollSpeed;
    public Slider YScrollSpeed;
    void Start()
    {
        
    }
   
        void Update()
        {
            if (TiledImage.gameObject.activeSelf)
            {
                // Speeds are UV units per unscaled second: at X speed 0.5, two seconds move the
                // offset by 1, one full texture width.
                TiledImage.uvRect = new Rect(TiledImage.uvRect.position +
                                             new Vector2(XScrollSpeed.value, YScrollSpeed.value) *
                                             Time.unscaledDeltaTime, TiledImage.uvRect.size);
            }
        }
        
        public void OnXSliderValueChange()
        {
            PlayerPrefs.SetFloat("BingoTiledSliderX",XScrollSpeed.value);
            // Writes the value to three decimals, e.g. 0.12345 as "0.123", into the second
            // TMP_Text under the slider.
            XScrollSpeed.GetComponentsInChildren<TMPro.TMP_Text>()[1].text = XScrollSpeed.value.ToString("F3");
        }
        
        public void OnYSliderValueChange()
        {
            PlayerPrefs.SetFloat("BingoTiledSliderY",YScrollSpeed.value);
            YScrollSpeed.GetComponentsInChildren<TMPro.TMP_Text>()[1].text = YScrollSpeed.value.ToString("F3");
        }
}
