using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EditGradientScript : MonoBehaviour {

	/// <summary>
	/// The large preview is rebuilt on every edit; the small one only changes when the gradient is
	/// applied.
	/// </summary>
	public RawImage GradientExample, GradientExampleSmall;

	//preset line covers
	public GameObject GradientPresetLineCover1, GradientPresetLineCover2, GradientPresetLineCover3, GradientPresetLineCover4, GradientPresetLineCover5, GradientPresetLineCover6;

	//GradientMakerArea
	public GameObject GradientMakerArea;

	//preset gradients
	public RawImage PresetGradient1, PresetGradient2, PresetGradient3, PresetGradient4, PresetGradient5, PresetGradient6;

	//input for save to preset
	public TMP_InputField PresetNumberInput;

	//Area shown when a slot is in use
	public GameObject SlotInUseArea, NoSlotsAvailableArea;

	//text elements for new slot suggestions
	public TMP_Text AvailableText, NoneAvailableText;
	/// <summary>
	/// Slot proposed by CheckPresetIsClear, kept here because the input field may be cleared before
	/// the player confirms.
	/// </summary>
	int SafeSlot;
	int attemptedSlotNumber;

	//for applying gradient to menu background
	public SpriteRenderer BingoAnimatedDensityBG;
	
	//Number of colors in gradient
	int OnCount = 2;

	//Toggles, off unless specified otherwise
	public Toggle ColorTog3, ColorTog4, ColorTog5, ColorTog6;

	//Readouts, == slider values
	public TMP_Text SliderReadout1, SliderReadout2, SliderReadout3, SliderReadout4, SliderReadout5, SliderReadout6;

	//Buttons for color indicator
	public Button EditColorBtn1, EditColorBtn2, EditColorBtn3, EditColorBtn4, EditColorBtn5, EditColorBtn6;

	//Sliders, value = location in gradient, 0f=start, 1f=end
	public Slider ColorSlider1, ColorSlider2, ColorSlider3, ColorSlider4, ColorSlider5, ColorSlider6;

	//Color pickers
	public FlexibleColorPicker ColorPicker1, ColorPicker2, ColorPicker3, ColorPicker4, ColorPicker5, ColorPicker6;

	//Covers for toggle + slider 3-6, inactive by default
	public GameObject Cover3, Cover4, Cover5, Cover6;

	// Use this for initialization
	void Start () {

		//load up saved data (if any)
		LoadSavedStates();

		//load up saved presets, 1-6
		for(int i = 1; i < 7; i++) {

			// Empty slots are skipped, so their previews keep whatever the scene sets up.
			if(PlayerPrefs.HasKey("SavedGradient" + i)) {

				UpdatePresetGradient(i);
			}
		}
	}
	
	//Called when one of the six toggles are pressed
	public void OnClickToggles(int ToggleNumber) {

		switch (ToggleNumber) {

			// Turning a toggle on or off also forces every lower toggle on and every higher one
			// off, so enabled colours are always a contiguous run starting at 1.
			case 3:

				ColorTog4.SetIsOnWithoutNotify(false);
				ColorTog5.SetIsOnWithoutNotify(false);
				ColorTog6.SetIsOnWithoutNotify(false);
				Cover3.SetActive(true);
				Cover4.SetActive(true);
				Cover5.SetActive(true);
				Cover6.SetActive(true);

				//should always be at least 2 colors
				OnCount = 2;

				//turned on so remove cover
				if (ColorTog3.isOn) {
					Cover3.SetActive(false);
					OnCount++;
				}

				break;

			case 4:

				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog5.SetIsOnWithoutNotify(false);
				ColorTog6.SetIsOnWithoutNotify(false);
				Cover3.SetActive(false);
				Cover4.SetActive(true);
				Cover5.SetActive(true);
				Cover6.SetActive(true);

				//should always be at least 3 colors
				OnCount = 3;

				//turned on so remove cover
				if (ColorTog4.isOn) {
					Cover4.SetActive(false);
					OnCount++;
				}

				break;

			case 5:

				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.SetIsOnWithoutNotify(true);
				ColorTog6.SetIsOnWithoutNotify(false);
				Cover3.SetActive(false);
				Cover4.SetActive(false);
				Cover5.SetActive(true);
				Cover6.SetActive(true);

				//should always be at least 4 colors
				OnCount = 4;

				//turned on so remove cover
				if (ColorTog5.isOn) {
					Cover5.SetActive(false);
					OnCount++;
				}

				break;

			case 6:

				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.SetIsOnWithoutNotify(true);
				ColorTog5.SetIsOnWithoutNotify(true);
				Cover3.SetActive(false);
				Cover4.SetActive(false);
				Cover5.SetActive(false);
				Cover6.SetActive(true);

				//should always be at least five colors
				OnCount = 5;

				//turned on so remove cover
				if (ColorTog6.isOn) {
					Cover6.SetActive(false);
					OnCount++;
				}

				break;
		}

		//slider values now match up to input (no more NaN from too many zeroes!)
		switch (OnCount) {

			case 2:

				ColorSlider1.SetValueWithoutNotify(0f);
				ColorSlider2.SetValueWithoutNotify(1f);

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				SliderReadout2.text = ColorSlider2.value.ToString("F3");

				break;

			case 3:

				ColorSlider1.SetValueWithoutNotify(0f);
				ColorSlider2.SetValueWithoutNotify(0.5f);
				ColorSlider3.SetValueWithoutNotify(1f);

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				SliderReadout2.text = ColorSlider2.value.ToString("F3");
				SliderReadout3.text = ColorSlider3.value.ToString("F3");

				break;

			case 4:

				ColorSlider1.SetValueWithoutNotify(0f);
				ColorSlider2.SetValueWithoutNotify(0.333f);
				ColorSlider3.SetValueWithoutNotify(0.666f);
				ColorSlider4.SetValueWithoutNotify(1f);

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				SliderReadout2.text = ColorSlider2.value.ToString("F3");
				SliderReadout3.text = ColorSlider3.value.ToString("F3");
				SliderReadout4.text = ColorSlider4.value.ToString("F3");

				break;

			case 5:

				ColorSlider1.SetValueWithoutNotify(0f);
				ColorSlider2.SetValueWithoutNotify(0.25f);
				ColorSlider3.SetValueWithoutNotify(0.5f);
				ColorSlider4.SetValueWithoutNotify(0.75f);
				ColorSlider5.SetValueWithoutNotify(1f);

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				SliderReadout2.text = ColorSlider2.value.ToString("F3");
				SliderReadout3.text = ColorSlider3.value.ToString("F3");
				SliderReadout4.text = ColorSlider4.value.ToString("F3");
				SliderReadout5.text = ColorSlider5.value.ToString("F3");

				break;

			case 6:

				ColorSlider1.SetValueWithoutNotify(0f);
				ColorSlider2.SetValueWithoutNotify(0.2f);
				ColorSlider3.SetValueWithoutNotify(0.4f);
				ColorSlider4.SetValueWithoutNotify(0.6f);
				ColorSlider5.SetValueWithoutNotify(0.8f);
				ColorSlider6.SetValueWithoutNotify(1f);

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				SliderReadout2.text = ColorSlider2.value.ToString("F3");
				SliderReadout3.text = ColorSlider3.value.ToString("F3");
				SliderReadout4.text = ColorSlider4.value.ToString("F3");
				SliderReadout5.text = ColorSlider5.value.ToString("F3");
				SliderReadout6.text = ColorSlider6.value.ToString("F3");

				break;
		}
		
		//save data (new OnCount/toggles and resulting slider count)
		PlayerPrefs.SetInt("OnCount", OnCount);
		SaveSliderValues();
		UpdateExampleGradient();
	}

	//Slider readout display and conditions functionality based on slider value and # of positions for slider/gradient location
	//uses SetValueWithoutNotify to avoid infinite call loop with level change
	//also some checks to ensure no gradient location conflicts
	public void OnSliderValueChange(int SliderNumber) {
		
		switch(SliderNumber) {

			case 1:

				//make sure value doesn't target right/set 2
				if(ColorSlider1.value > ColorSlider2.value - 0.01f) {
					ColorSlider1.SetValueWithoutNotify(ColorSlider2.value - 0.01f);
				}

				SliderReadout1.text = ColorSlider1.value.ToString("F3");
				break;
				
			case 2:
				
				//make sure value doesn't target left/already set 1
				if(ColorSlider2.value < ColorSlider1.value + 0.01f) {
					ColorSlider2.SetValueWithoutNotify(ColorSlider1.value + 0.01f);
				}
				
				//should also make sure value doesn't target right/set 3
				//target here is slider 3, colored button is EditColorBtn3
				if(ColorTog3.isOn && ColorSlider2.value > ColorSlider3.value - 0.01f) {
					ColorSlider2.SetValueWithoutNotify(ColorSlider3.value - 0.01f);
				}

				SliderReadout2.text = ColorSlider2.value.ToString("F3");
				break;
				
			case 3:
				
				//make sure value doesn't target left/already set 2
				//target here is slider 2, colored button is EditColorBtn2
				if(ColorSlider3.value < ColorSlider2.value + 0.01f) {
					ColorSlider3.SetValueWithoutNotify(ColorSlider2.value + 0.01f);
				}
				
				//also make sure value doesn't target right/set 4
				//target here is slider 4, colored button is EditColorBtn4
				if(ColorTog4.isOn && ColorSlider3.value > ColorSlider4.value - 0.01f) {
					ColorSlider3.SetValueWithoutNotify(ColorSlider4.value - 0.01f);
				}

				SliderReadout3.text = ColorSlider3.value.ToString("F3");
				break;
				
			case 4:
				
				//make sure value doesn't target left/already set 3
				//target here is slider 3, colored button is EditColorBtn3
				if(ColorSlider4.value < ColorSlider3.value + 0.01f) {
					ColorSlider4.SetValueWithoutNotify(ColorSlider3.value + 0.01f);
				}

				//also make sure value doesn't target right/set 5
				//target here is slider 5, colored button is EditColorBtn5
				if(ColorTog5.isOn && ColorSlider4.value > ColorSlider5.value - 0.01f) {
					ColorSlider4.SetValueWithoutNotify(ColorSlider5.value - 0.01f);
				}

				SliderReadout4.text = ColorSlider4.value.ToString("F3");
				break;
				
			case 5:
				
				//make sure value doesn't target left/already set 4
				//target here is slider 4, colored button is EditColorBtn4
				if(ColorSlider5.value < ColorSlider4.value + 0.01f) {
					ColorSlider5.SetValueWithoutNotify(ColorSlider4.value + 0.01f);
				}
				
				//also make sure value doesn't target right/set 6
				//target here is slider 6, colored button is EditColorBtn6
				if(ColorTog6.isOn && ColorSlider5.value > ColorSlider6.value - 0.01f) {
					ColorSlider5.SetValueWithoutNotify(ColorSlider6.value - 0.01f);
				}

				SliderReadout5.text = ColorSlider5.value.ToString("F3");
				break;
				
			case 6:
				
				//make sure value doesn't target left/already set 5
				//target here is slider 5, colored button is EditColorBtn5
				if(ColorSlider6.value < ColorSlider5.value + 0.01f) {
					ColorSlider6.SetValueWithoutNotify(ColorSlider5.value + 0.01f);
				}

				SliderReadout6.text = ColorSlider6.value.ToString("F3");
				break;
		}
		
		//save new values to prefs
		SaveSliderValues();
		UpdateExampleGradient();
	}
	
	//stores our values for gradient locations (# depends on # of on toggles)
	void SaveSliderValues() {
		
		if(ColorTog6.isOn) {
			PlayerPrefs.SetFloat("GradientLocation1", ColorSlider1.value);
			PlayerPrefs.SetFloat("GradientLocation2", ColorSlider2.value);
			PlayerPrefs.SetFloat("GradientLocation3", ColorSlider3.value);
			PlayerPrefs.SetFloat("GradientLocation4", ColorSlider4.value);
			PlayerPrefs.SetFloat("GradientLocation5", ColorSlider5.value);
			PlayerPrefs.SetFloat("GradientLocation6", ColorSlider6.value);
		}
		else if(ColorTog5.isOn) {
			PlayerPrefs.SetFloat("GradientLocation1", ColorSlider1.value);
			PlayerPrefs.SetFloat("GradientLocation2", ColorSlider2.value);
			PlayerPrefs.SetFloat("GradientLocation3", ColorSlider3.value);
			PlayerPrefs.SetFloat("GradientLocation4", ColorSlider4.value);
			PlayerPrefs.SetFloat("GradientLocation5", ColorSlider5.value);
		    PlayerPrefs.DeleteKey ("GradientLocation6");
		}
		else if(ColorTog4.isOn) {
			PlayerPrefs.SetFloat("GradientLocation1", ColorSlider1.value);
			PlayerPrefs.SetFloat("GradientLocation2", ColorSlider2.value);
			PlayerPrefs.SetFloat("GradientLocation3", ColorSlider3.value);
			PlayerPrefs.SetFloat("GradientLocation4", ColorSlider4.value);
		    PlayerPrefs.DeleteKey ("GradientLocation5");
		    PlayerPrefs.DeleteKey ("GradientLocation6");

			
		}
		else if(ColorTog3.isOn) {
			PlayerPrefs.SetFloat("GradientLocation1", ColorSlider1.value);
			PlayerPrefs.SetFloat("GradientLocation2", ColorSlider2.value);
			PlayerPrefs.SetFloat("GradientLocation3", ColorSlider3.value);
		    PlayerPrefs.DeleteKey ("GradientLocation4");
		    PlayerPrefs.DeleteKey ("GradientLocation5");
		    PlayerPrefs.DeleteKey ("GradientLocation6");

			
		}
		else {
			PlayerPrefs.SetFloat("GradientLocation1", ColorSlider1.value);
			PlayerPrefs.SetFloat("GradientLocation2", ColorSlider2.value);
		    PlayerPrefs.DeleteKey ("GradientLocation3");
		    PlayerPrefs.DeleteKey ("GradientLocation4");
		    PlayerPrefs.DeleteKey ("GradientLocation5");
		    PlayerPrefs.DeleteKey ("GradientLocation6");
		}
	}
	
	//called by clicking on a color button will change corresponding color from color picker value
	public void OnColorChange(int ColorLocation) {
		
		switch(ColorLocation) {
			
			case 1:
				EditColorBtn1.GetComponent<Image>().color = ColorPicker1.color;
				// Colour is stored as RGB hex without "#" and without alpha; loaders prepend "#"
				// before parsing.
				PlayerPrefs.SetString("GradientColor1",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker1.color)); //color string
			break;
				
			case 2:
				EditColorBtn2.GetComponent<Image>().color = ColorPicker2.color;
				PlayerPrefs.SetString("GradientColor2",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker2.color)); //color string
			break;
				
			case 3:
				EditColorBtn3.GetComponent<Image>().color = ColorPicker3.color;
				PlayerPrefs.SetString("GradientColor3",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker3.color)); //color string
			break;
			
			case 4:
				EditColorBtn4.GetComponent<Image>().color = ColorPicker4.color;
				PlayerPrefs.SetString("GradientColor4",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker4.color)); //color string
			break;
			
			case 5:
				EditColorBtn5.GetComponent<Image>().color = ColorPicker5.color;
				PlayerPrefs.SetString("GradientColor5",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker5.color)); //color string
			break;
			
			case 6:
				EditColorBtn6.GetComponent<Image>().color = ColorPicker6.color;
				PlayerPrefs.SetString("GradientColor6",
				                      ColorUtility.ToHtmlStringRGB(ColorPicker6.color)); //color string
			break;
		}
		
		//save new gradient visual
		UpdateExampleGradient();
	}
	
	//Builds the example gradient from the current color buttons and slider locations
	void UpdateExampleGradient() {

		Gradient grad = new Gradient();
		// Fallback black-to-white keys remain only if OnCount is outside 2 to 6.
		GradientColorKey[] colorKeys = new GradientColorKey[2];
		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];

		//set our default color gradient here, should never end up seeing it, but should never error on it instead either
		colorKeys[0] = new GradientColorKey(Color.black, 0.0f);
		colorKeys[1] = new GradientColorKey(Color.white, 1.0f);
		alphaKeys[0] = new GradientAlphaKey(1.0f, 0.0f);
		alphaKeys[1] = new GradientAlphaKey(1.0f, 1.0f);


		//now let's get our slider values and chosen colors
		switch(OnCount) {

			//2 colors (2 is default)
			case 2:

			colorKeys = new GradientColorKey[2];

			colorKeys[0] = new GradientColorKey(EditColorBtn1.GetComponent<Image>().color, ColorSlider1.value);
			colorKeys[1] = new GradientColorKey(EditColorBtn2.GetComponent<Image>().color, ColorSlider2.value);

			break;

			//3 colors
			case 3:

			colorKeys = new GradientColorKey[3];

			colorKeys[0] = new GradientColorKey(EditColorBtn1.GetComponent<Image>().color, ColorSlider1.value);
			colorKeys[1] = new GradientColorKey(EditColorBtn2.GetComponent<Image>().color, ColorSlider2.value);
			colorKeys[2] = new GradientColorKey(EditColorBtn3.GetComponent<Image>().color, ColorSlider3.value);

			break;

			//4 colors
			case 4:
			
			colorKeys = new GradientColorKey[4];
			
			colorKeys[0] = new GradientColorKey(EditColorBtn1.GetComponent<Image>().color, ColorSlider1.value);
			colorKeys[1] = new GradientColorKey(EditColorBtn2.GetComponent<Image>().color, ColorSlider2.value);
			colorKeys[2] = new GradientColorKey(EditColorBtn3.GetComponent<Image>().color, ColorSlider3.value);
			colorKeys[3] = new GradientColorKey(EditColorBtn4.GetComponent<Image>().color, ColorSlider4.value);

			break;

			//5 colors
			case 5:
			
			colorKeys = new GradientColorKey[5];
			
			colorKeys[0] = new GradientColorKey(EditColorBtn1.GetComponent<Image>().color, ColorSlider1.value);
			colorKeys[1] = new GradientColorKey(EditColorBtn2.GetComponent<Image>().color, ColorSlider2.value);
			colorKeys[2] = new GradientColorKey(EditColorBtn3.GetComponent<Image>().color, ColorSlider3.value);
			colorKeys[3] = new GradientColorKey(EditColorBtn4.GetComponent<Image>().color, ColorSlider4.value);
			colorKeys[4] = new GradientColorKey(EditColorBtn5.GetComponent<Image>().color, ColorSlider5.value);

			break;

			//6 colors
			case 6:
			
			colorKeys = new GradientColorKey[6];
			
			colorKeys[0] = new GradientColorKey(EditColorBtn1.GetComponent<Image>().color, ColorSlider1.value);
			colorKeys[1] = new GradientColorKey(EditColorBtn2.GetComponent<Image>().color, ColorSlider2.value);
			colorKeys[2] = new GradientColorKey(EditColorBtn3.GetComponent<Image>().color, ColorSlider3.value);
			colorKeys[3] = new GradientColorKey(EditColorBtn4.GetComponent<Image>().color, ColorSlider4.value);
			colorKeys[4] = new GradientColorKey(EditColorBtn5.GetComponent<Image>().color, ColorSlider5.value);
			colorKeys[5] = new GradientColorKey(EditColorBtn6.GetComponent<Image>().color, ColorSlider6.value);

			break;

		}

		//apply the color keys
		grad.SetKeys(colorKeys, alphaKeys);
		
		Texture2D res = GenerateGradientTexture(grad);
		// The replaced preview is destroyed unless it is the applied one, still shown small and on the background.
		if (GradientExample.texture != GradientExampleSmall.texture) Destroy(GradientExample.texture);
		GradientExample.texture = res;

	}

	//method for saving and applying to room - called by apply gradient button
	public void ApplyGradient() {

		//1 - apply to room
		BingoAnimatedDensityBG.GetComponent<SpriteRenderer>().material.SetTexture("_GradientTexture", GradientExample.texture);

		//2 - add to small room preview for convenience
		GradientExampleSmall.texture = GradientExample.texture;

	}
	
	//given the gradient created via input, creates a texture out of that to allow (actual) use of gradient in room
	Texture2D GenerateGradientTexture(Gradient grad) {
		
		Texture2D tex;
		
		//const var
		float width = 500f;
		float height = 75f;
		
		// Texture is 500 wide by 75 high; only the horizontal axis carries colour, every row in a
		// column is identical.
		tex = new Texture2D((int)width, (int)height);
		
		for (int i = 0; i < width; i++){
			for (int j = 0; j < height; j++){
				// Column i samples the gradient at i/500, so the last column (499) reads 0.998 and
				// the exact 1.0 end is never sampled.
				Color gradcol = grad.Evaluate(i/width);
				tex.SetPixel(i, j, gradcol);
			}
		}
		
		//important! prevents stretching
		tex.wrapMode = TextureWrapMode.Clamp;
		
		// Apply uploads the SetPixel writes; without it the texture shows stale or blank data.
		tex.Apply();
		return tex;
	}
	
	//Save data management
	void LoadSavedStates() {
		
		//set toggles to last saved before applying gradient on open
		if(PlayerPrefs.HasKey("OnCount")) {
			OnCount = PlayerPrefs.GetInt("OnCount");
		}
		
		//load up our color values before anything else
		Color loadColor;

		if (PlayerPrefs.HasKey("GradientColor1"))
		{
			// A stored value that fails to parse leaves the button's current colour in place.
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor1"), out loadColor))
			{
				EditColorBtn1.GetComponent<Image>().color = loadColor;
			}
		}

		if (PlayerPrefs.HasKey("GradientColor2"))
		{
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor2"), out loadColor))
			{
				EditColorBtn2.GetComponent<Image>().color = loadColor;
			}
		}

		if (PlayerPrefs.HasKey("GradientColor3"))
		{
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor3"), out loadColor))
			{
				EditColorBtn3.GetComponent<Image>().color = loadColor;
			}
		}

		if (PlayerPrefs.HasKey("GradientColor4"))
		{
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor4"), out loadColor))
			{
				EditColorBtn4.GetComponent<Image>().color = loadColor;
			}
		}

		if (PlayerPrefs.HasKey("GradientColor5"))
		{
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor5"), out loadColor))
			{
				EditColorBtn5.GetComponent<Image>().color = loadColor;
			}
		}

		if (PlayerPrefs.HasKey("GradientColor6"))
		{
			if (ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString("GradientColor6"), out loadColor))
			{
				EditColorBtn6.GetComponent<Image>().color = loadColor;
			}
		}

		//simulate the state we have stored from previous before actually drawing gradient
		switch (OnCount) {
			
			//2 should always be included
			case 2:
				// Only the lowest off toggle is set through isOn; the toggles below it are set
				// silently and the covers are set by hand.
				ColorTog3.isOn = false;
				Cover3.SetActive(true);
				Cover4.SetActive(true);
				Cover5.SetActive(true);
				Cover6.SetActive(true);
				break;
				
			case 3:
				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.isOn = false;
				Cover4.SetActive(true);
				Cover5.SetActive(true);
				Cover6.SetActive(true);
				break;
				
			case 4:
				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.SetIsOnWithoutNotify(true);
				ColorTog5.isOn = false;
				Cover5.SetActive(true);
				Cover6.SetActive(true);
				break;
				
			case 5:
				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.SetIsOnWithoutNotify(true);
				ColorTog5.SetIsOnWithoutNotify(true);
				ColorTog6.isOn = false;
				Cover6.SetActive(true);
				break;
				
			case 6:
				ColorTog3.SetIsOnWithoutNotify(true);
				ColorTog4.SetIsOnWithoutNotify(true);
				ColorTog5.SetIsOnWithoutNotify(true);
				ColorTog6.SetIsOnWithoutNotify(true);
				break;
		}

		// Locations are restored after the toggles so any slider reset caused by toggle listeners
		// is overwritten by the stored values.
		if(PlayerPrefs.HasKey("GradientLocation1")) {
			ColorSlider1.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation1"));
			SliderReadout1.text = ColorSlider1.value.ToString("F3");
		}
		
		if(PlayerPrefs.HasKey("GradientLocation2")) {
			ColorSlider2.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation2"));
			SliderReadout2.text = ColorSlider2.value.ToString("F3");
		}
		
		if(PlayerPrefs.HasKey("GradientLocation3")) {
			ColorSlider3.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation3"));
			SliderReadout3.text = ColorSlider3.value.ToString("F3");
		}
		
		if(PlayerPrefs.HasKey("GradientLocation4")) {
			ColorSlider4.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation4"));
			SliderReadout4.text = ColorSlider4.value.ToString("F3");
		}
		
		if(PlayerPrefs.HasKey("GradientLocation5")) {
			ColorSlider5.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation5"));
			SliderReadout5.text = ColorSlider5.value.ToString("F3");
		}

		if(PlayerPrefs.HasKey("GradientLocation6")) {
			ColorSlider6.SetValueWithoutNotify(PlayerPrefs.GetFloat("GradientLocation6"));
			SliderReadout6.text = ColorSlider6.value.ToString("F3");
		}

		//save everything cuz why not
		SaveSliderValues();
		UpdateExampleGradient();
		ApplyGradient();

	}

	/// <summary>
	/// Entry point for saving to the slot typed in the input; empty input does nothing and numbers
	/// outside 1 to 6 clear the field.
	/// </summary>
	public void CheckPresetIsClear()
    {
		if (PresetNumberInput.text == "")
        {
			return;
        }

		int SlotToCheck = int.Parse(PresetNumberInput.text);
		if(SlotToCheck > 6 || SlotToCheck < 1)
        {
			PresetNumberInput.text = ""; //clean submission
			return;
        }
		// Remembered after the range check so OverwriteSlot reuses the last slot in range once the
		// input is cleared.
		attemptedSlotNumber = SlotToCheck;

		string PlayerPrefToCheck = "SavedGradient" + SlotToCheck.ToString();

		if (PlayerPrefs.HasKey(PlayerPrefToCheck)) //slot in use
		{
			// Suggests the lowest-numbered unused slot; only one suggestion is offered.
			for (int i = 1; i < 7; i++)
			{ 
				if (!PlayerPrefs.HasKey("SavedGradient" + i))
                {
					//suggest safe slot UseSafeSlot()
					SafeSlot = i; //save number because using slot number input field gets cleared
					AvailableText.text = "That preset slot is being used. Preset slot " + i + " is not in use. Would you like to use that preset slot instead?";
					SlotInUseArea.SetActive(true);
					return;
                }
			}

			//could not find safe slot, suggest overwriting any
			NoneAvailableText.text = "That preset slot is being used, and there are no unused slots available. Are you sure you want to overwrite slot " + SlotToCheck.ToString() + "?";
			NoSlotsAvailableArea.SetActive(true);
		}
		else //save
        {
			// A free slot is written at once with no confirmation.
			SaveCurrentGradientToPreset(SlotToCheck);
        }
	}

	/// <summary>
	/// Saves to the slot suggested by CheckPresetIsClear; with no suggestion yet, it does nothing.
	/// </summary>
	public void UseSafeSlot()
    {
		if (SafeSlot > 0) {
			SaveCurrentGradientToPreset(SafeSlot);
		} //otherwise does nothing
	}

	/// <summary>
	/// Overwrites the slot last typed in from 1 to 6, even though it is in use.
	/// </summary>
	public void OverwriteSlot() //use number already attempted
    {
		if (attemptedSlotNumber > 0)
        {
			SaveCurrentGradientToPreset(attemptedSlotNumber);
        }
	}

	/// <summary>
	/// Writes the live gradient to the given slot, redraws that slot's preview and hides the maker
	/// area. Any existing preset in the slot is replaced.
	/// </summary>
	public void SaveCurrentGradientToPreset(int PresetNumber) {

		//save string containing info on the gradient we want to save - start with the count of colors, then HTML color strings, then gradient locations
		string GradientSaveData = OnCount.ToString() + "/";

		switch(OnCount) {
			
			case 2:

				GradientSaveData = GradientSaveData + ColorUtility.ToHtmlStringRGB(EditColorBtn1.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn2.GetComponent<Image>().color) + "/"

					+ ColorSlider1.value.ToString() + "/"
					+ ColorSlider2.value;

				break;
				
			case 3:

				GradientSaveData = GradientSaveData + ColorUtility.ToHtmlStringRGB(EditColorBtn1.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn2.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn3.GetComponent<Image>().color) + "/"

					+ ColorSlider1.value.ToString() + "/"
					+ ColorSlider2.value.ToString() + "/"
					+ ColorSlider3.value;

				break;
				
			case 4:

				GradientSaveData = GradientSaveData + ColorUtility.ToHtmlStringRGB(EditColorBtn1.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn2.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn3.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn4.GetComponent<Image>().color) + "/"

					+ ColorSlider1.value.ToString() + "/"
					+ ColorSlider2.value.ToString() + "/"
					+ ColorSlider3.value.ToString() + "/"
					+ ColorSlider4.value;
				
				break;
				
			case 5:

				GradientSaveData = GradientSaveData + ColorUtility.ToHtmlStringRGB(EditColorBtn1.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn2.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn3.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn4.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn5.GetComponent<Image>().color) + "/"

					+ ColorSlider1.value.ToString() + "/"
					+ ColorSlider2.value.ToString() + "/"
					+ ColorSlider3.value.ToString() + "/"
					+ ColorSlider4.value.ToString() + "/"
					+ ColorSlider5.value;

				break;

			case 6:

				GradientSaveData = GradientSaveData + ColorUtility.ToHtmlStringRGB(EditColorBtn1.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn2.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn3.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn4.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn5.GetComponent<Image>().color) + "/"
					+ ColorUtility.ToHtmlStringRGB(EditColorBtn6.GetComponent<Image>().color) + "/"

					+ ColorSlider1.value.ToString() + "/"
					+ ColorSlider2.value.ToString() + "/"
					+ ColorSlider3.value.ToString() + "/"
					+ ColorSlider4.value.ToString() + "/"
					+ ColorSlider5.value.ToString() + "/"
					+ ColorSlider6.value;

				break;
		}

		//save string in player prefs
		PlayerPrefs.SetString("SavedGradient" + PresetNumber.ToString(), GradientSaveData);

		//update the gradient slot display for the input slot
		UpdatePresetGradient(PresetNumber);

		//clean up gradient creation area
		GradientMakerArea.SetActive(false);

	} 

	//Updates the preset gradient display for the given preset #
	void UpdatePresetGradient(int PresetNumber) {
		
		int EditGradOnCount;
		
		Gradient grad = new Gradient();
		GradientColorKey[] colorKeys = new GradientColorKey[2];
		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];

		bool addLine = false;
		
		Texture2D res;
		
		if (PlayerPrefs.HasKey("SavedGradient" + PresetNumber.ToString())) {
			
			string[] GradientDetails = PlayerPrefs.GetString("SavedGradient" + PresetNumber.ToString()).Split('/');
			
			//set gradient values to our saved character string - index 0 = onCount, remaining items nested after /
			EditGradOnCount = int.Parse(GradientDetails[0]);

			// These two-key defaults are replaced by the switch whenever the stored count is 2 to
			// 6; they only survive for any other count.
			colorKeys[0] = new GradientColorKey(Color.black, 0.0f);
			colorKeys[1] = new GradientColorKey(Color.white, 1.0f);
			alphaKeys[0] = new GradientAlphaKey(1.0f, 0.0f);
			alphaKeys[1] = new GradientAlphaKey(1.0f, 1.0f);

			switch (EditGradOnCount) {

				//2 colors
				case 2:

					colorKeys = new GradientColorKey[2];
		
					Color col1;

                    if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out col1))
                    {
						// Location index is count + colour index: with 2 colours, colour 1's
						// location sits at index 3.
						colorKeys[0] = new GradientColorKey(col1, float.Parse(GradientDetails[3]));
					}

					Color col2;

					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out col2))
					{
						colorKeys[1] = new GradientColorKey(col2, float.Parse(GradientDetails[4]));
					}
					break;
                    
				//3 colors
				case 3:

					colorKeys = new GradientColorKey[3];
					
					Color col3;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out col3))
					{
						// With 3 colours the locations start at index 4, right after the three hex
						// strings.
						colorKeys[0] = new GradientColorKey(col3, float.Parse(GradientDetails[4]));
					}

					Color col4;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out col4))
					{
						colorKeys[1] = new GradientColorKey(col4, float.Parse(GradientDetails[5]));
					}

					Color col5;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out col5))
					{
						colorKeys[2] = new GradientColorKey(col5, float.Parse(GradientDetails[6]));
					}

					break;
					
					//4 colors
				case 4:
					
					colorKeys = new GradientColorKey[4];

					Color col6;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out col6))
					{
						// With 4 colours the locations start at index 5.
						colorKeys[0] = new GradientColorKey(col6, float.Parse(GradientDetails[5]));
					}

					Color col7;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out col7))
					{
						colorKeys[1] = new GradientColorKey(col7, float.Parse(GradientDetails[6]));
					}

					Color col8;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out col8))
					{
						colorKeys[2] = new GradientColorKey(col8, float.Parse(GradientDetails[7]));
					}

					Color col9;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out col9))
					{
						colorKeys[3] = new GradientColorKey(col9, float.Parse(GradientDetails[8]));
					}
					break;
					
					//5 colors
				case 5:
				
					colorKeys = new GradientColorKey[5];
					
					Color col10;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out col10))
					{
						// With 5 colours the locations start at index 6.
						colorKeys[0] = new GradientColorKey(col10, float.Parse(GradientDetails[6]));
					}

					Color col11;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out col11))
					{
						colorKeys[1] = new GradientColorKey(col11, float.Parse(GradientDetails[7]));
					}

					Color col12;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out col12))
					{
						colorKeys[2] = new GradientColorKey(col12, float.Parse(GradientDetails[8]));
					}

					Color col13;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out col13))
					{
						colorKeys[3] = new GradientColorKey(col13, float.Parse(GradientDetails[9]));
					}

					Color col14;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[5], out col14))
					{
						colorKeys[4] = new GradientColorKey(col14, float.Parse(GradientDetails[10]));
					}

					break;
					
					//6 colors
				case 6:
				
					colorKeys = new GradientColorKey[6];
					
					Color col15;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out col15))
					{
						// With 6 colours the locations start at index 7, ending at index 12.
						colorKeys[0] = new GradientColorKey(col15, float.Parse(GradientDetails[7]));
					}

					Color col16;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out col16))
					{
						colorKeys[1] = new GradientColorKey(col16, float.Parse(GradientDetails[8]));
					}

					Color col17;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out col17))
					{
						colorKeys[2] = new GradientColorKey(col17, float.Parse(GradientDetails[9]));
					}

					Color col18;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out col18))
					{
						colorKeys[3] = new GradientColorKey(col18, float.Parse(GradientDetails[10]));
					}

					Color col19;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[5], out col19))
					{
						colorKeys[4] = new GradientColorKey(col19, float.Parse(GradientDetails[11]));
					}

					Color col20;
					if (ColorUtility.TryParseHtmlString("#" + GradientDetails[6], out col20))
					{
						colorKeys[5] = new GradientColorKey(col20, float.Parse(GradientDetails[12]));
					}

					break;
			}
		}
		else {
			// An empty slot is drawn as plain white and flagged so its line cover is shown.
			colorKeys[0] = new GradientColorKey(Color.white, 0.0f);
			colorKeys[1] = new GradientColorKey(Color.white, 1.0f);
			alphaKeys[0] = new GradientAlphaKey(1.0f, 0.0f);
			alphaKeys[1] = new GradientAlphaKey(1.0f, 1.0f);
			addLine = true;
		}
		
		//Drawing the preset gradient
		grad.SetKeys(colorKeys, alphaKeys);
		res = GenerateGradientTexture(grad);

		//Apply to the preset we are updating this call
		switch (PresetNumber) {
			
			case 1:
			
				PresetGradient1.texture = res;
				// addLine is true only for empty slots, so the cover is shown for unused presets
				// and hidden for filled ones.
				GradientPresetLineCover1.SetActive(addLine);
				break;
				
			case 2:
				
				PresetGradient2.texture = res;
				GradientPresetLineCover2.SetActive(addLine);
				break;
				
			case 3:
				
				PresetGradient3.texture = res;
				GradientPresetLineCover3.SetActive(addLine);
				break;
				
			case 4:
				
				PresetGradient4.texture = res;
				GradientPresetLineCover4.SetActive(addLine);
				break;
				
			case 5:
				
				PresetGradient5.texture = res;
				GradientPresetLineCover5.SetActive(addLine);
				break;
				
			case 6:
				
				PresetGradient6.texture = res;
				GradientPresetLineCover6.SetActive(addLine);
				break;
		}
	}
	
	//Called from preset gradient example with PresetNumber - loads their saved preset, and updates 
	//COLOR INPUT FIELDS - this is important because it allows us to then alter the value from there

	//NOTE - this means all the edit areas should be updating the color buttons themselves
	//instead of just in OnEditColor() or whatever - so if position of edit area changes for example,
	//make sure they are updated. Since we have this preset feature, everything needs to basically live
	//everywhere - slider locations, tons of onclick functions that are called in multiple spots...

	//admittedly a good amount of effort, but this is how we get those colors to be left to edit
	public void LoadLiveGradientFromPreset(int PresetNumber) {

		string[] GradientDetails = null;

		switch (PresetNumber)
        {
			case 1:
				if (PlayerPrefs.HasKey("SavedGradient1")) {
					GradientDetails = PlayerPrefs.GetString("SavedGradient1").Split('/');
				}
				break;

			case 2:
				if (PlayerPrefs.HasKey("SavedGradient2"))
				{
					GradientDetails = PlayerPrefs.GetString("SavedGradient2").Split('/');
				}
				break;

			case 3:
				if (PlayerPrefs.HasKey("SavedGradient3"))
				{
					GradientDetails = PlayerPrefs.GetString("SavedGradient3").Split('/');
				}
				break;

			case 4:
				if (PlayerPrefs.HasKey("SavedGradient4"))
				{
					string Grad4 = PlayerPrefs.GetString("SavedGradient4");
                    Debug.Log(Grad4);
					GradientDetails = Grad4.Split('/');
				}
				break;

			case 5:
				if (PlayerPrefs.HasKey("SavedGradient5"))
				{
					GradientDetails = PlayerPrefs.GetString("SavedGradient5").Split('/');
				}
				break;

			case 6:
				if (PlayerPrefs.HasKey("SavedGradient6"))
				{
					GradientDetails = PlayerPrefs.GetString("SavedGradient6").Split('/');
				}
				break;
		}

		//nothing saved in this slot
		if (GradientDetails == null)
		{
			return;
		}

		// The count is matched as text here, while UpdatePresetGradient parses it as an int; both
		// read the same first field.
		switch (GradientDetails[0])
		{

			//2 colors
			case "2":
				// isOn is assigned directly rather than through SetIsOnWithoutNotify, so the
				// toggle's listeners run before the sliders below are set; the slider values
				// written afterwards are the ones that remain.
				ColorTog3.isOn = false;
				Color load2color1;
				Color load2color2;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out load2color1))
				{
					EditColorBtn1.GetComponent<Image>().color = load2color1;
				}
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out load2color2))
				{
					EditColorBtn2.GetComponent<Image>().color = load2color2;
				}
				//we also need to update fake prefs so the open call doesn't override them again
				PlayerPrefs.SetString("GradientColor1", ColorUtility.ToHtmlStringRGB(load2color1));
				PlayerPrefs.SetString("GradientColor2", ColorUtility.ToHtmlStringRGB(load2color2));
					
				// Sliders are set without notify so OnSliderValueChange does not clamp them
				// against neighbours that still hold old values.
				ColorSlider1.SetValueWithoutNotify(float.Parse(GradientDetails[3]));
				ColorSlider2.SetValueWithoutNotify(float.Parse(GradientDetails[4]));

				break;

			//3 colors
			case "3":
				ColorTog3.isOn = true;
				ColorTog4.isOn = false;
				Color load3color1;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out load3color1))
				{
					EditColorBtn1.GetComponent<Image>().color = load3color1;
				}
				Color load3color2;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out load3color2))
				{
					EditColorBtn2.GetComponent<Image>().color = load3color2;
				}
				Color load3color3;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out load3color3))
				{
					EditColorBtn3.GetComponent<Image>().color = load3color3;
				}
				//same as above
				PlayerPrefs.SetString("GradientColor1", ColorUtility.ToHtmlStringRGB(load3color1));
				PlayerPrefs.SetString("GradientColor2", ColorUtility.ToHtmlStringRGB(load3color2));
				PlayerPrefs.SetString("GradientColor3", ColorUtility.ToHtmlStringRGB(load3color3));

				ColorSlider1.SetValueWithoutNotify(float.Parse(GradientDetails[4]));
				ColorSlider2.SetValueWithoutNotify(float.Parse(GradientDetails[5]));
				ColorSlider3.SetValueWithoutNotify(float.Parse(GradientDetails[6]));
				break;

				//4 colors
			case "4":

				ColorTog4.isOn = true;
				ColorTog5.isOn = false; // live fifth and sixth colours are dropped, as cases "2" and "3" drop the next one
				
				Color load4color1;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out load4color1))
				{
					EditColorBtn1.GetComponent<Image>().color = load4color1;
				}
				Color load4color2;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out load4color2))
				{
					EditColorBtn2.GetComponent<Image>().color = load4color2;
				}
				Color load4color3;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out load4color3))
				{
					EditColorBtn3.GetComponent<Image>().color = load4color3;
				}
				Color load4color4;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out load4color4))
				{
					EditColorBtn4.GetComponent<Image>().color = load4color4;
				}
				//same as above
				PlayerPrefs.SetString("GradientColor1", ColorUtility.ToHtmlStringRGB(load4color1));
				PlayerPrefs.SetString("GradientColor2", ColorUtility.ToHtmlStringRGB(load4color2));
				PlayerPrefs.SetString("GradientColor3", ColorUtility.ToHtmlStringRGB(load4color3));
				PlayerPrefs.SetString("GradientColor4", ColorUtility.ToHtmlStringRGB(load4color4));

				ColorSlider1.SetValueWithoutNotify(float.Parse(GradientDetails[5]));
				ColorSlider2.SetValueWithoutNotify(float.Parse(GradientDetails[6]));
				ColorSlider3.SetValueWithoutNotify(float.Parse(GradientDetails[7]));
				ColorSlider4.SetValueWithoutNotify(float.Parse(GradientDetails[8]));

				break;

			//5 colors
			case "5":

				ColorTog5.isOn = true;
				ColorTog6.isOn = false; // a live sixth colour is dropped, as cases "2" and "3" drop the next one
				
				Color load5color1;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out load5color1))
				{
					EditColorBtn1.GetComponent<Image>().color = load5color1;
				}
				Color load5color2;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out load5color2))
				{
					EditColorBtn2.GetComponent<Image>().color = load5color2;
				}
				Color load5color3;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out load5color3))
				{
					EditColorBtn3.GetComponent<Image>().color = load5color3;
				}
				Color load5color4;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out load5color4))
				{
					EditColorBtn4.GetComponent<Image>().color = load5color4;
				}
				Color load5color5;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[5], out load5color5))
				{
					EditColorBtn5.GetComponent<Image>().color = load5color5;
				}
				//same as above
				PlayerPrefs.SetString("GradientColor1", ColorUtility.ToHtmlStringRGB(load5color1));
				PlayerPrefs.SetString("GradientColor2", ColorUtility.ToHtmlStringRGB(load5color2));
				PlayerPrefs.SetString("GradientColor3", ColorUtility.ToHtmlStringRGB(load5color3));
				PlayerPrefs.SetString("GradientColor4", ColorUtility.ToHtmlStringRGB(load5color4));
				PlayerPrefs.SetString("GradientColor5", ColorUtility.ToHtmlStringRGB(load5color5));
				
				ColorSlider1.SetValueWithoutNotify(float.Parse(GradientDetails[6]));
				ColorSlider2.SetValueWithoutNotify(float.Parse(GradientDetails[7]));
				ColorSlider3.SetValueWithoutNotify(float.Parse(GradientDetails[8]));
				ColorSlider4.SetValueWithoutNotify(float.Parse(GradientDetails[9]));
				ColorSlider5.SetValueWithoutNotify(float.Parse(GradientDetails[10]));

			break;

			//6 colors
			case "6":

				ColorTog6.isOn = true;
		
				Color load6color1;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[1], out load6color1))
				{
					EditColorBtn1.GetComponent<Image>().color = load6color1;
				}
				Color load6color2;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[2], out load6color2))
				{
					EditColorBtn2.GetComponent<Image>().color = load6color2;
				}
				Color load6color3;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[3], out load6color3))
				{
					EditColorBtn3.GetComponent<Image>().color = load6color3;
				}
				Color load6color4;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[4], out load6color4))
				{
					EditColorBtn4.GetComponent<Image>().color = load6color4;
				}
				Color load6color5;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[5], out load6color5))
				{
					EditColorBtn5.GetComponent<Image>().color = load6color5;
				}
				Color load6color6;
				if (ColorUtility.TryParseHtmlString("#" + GradientDetails[6], out load6color6))
				{
					EditColorBtn6.GetComponent<Image>().color = load6color6;
				}
				//same as above
				PlayerPrefs.SetString("GradientColor1", ColorUtility.ToHtmlStringRGB(load6color1));
				PlayerPrefs.SetString("GradientColor2", ColorUtility.ToHtmlStringRGB(load6color2));
				PlayerPrefs.SetString("GradientColor3", ColorUtility.ToHtmlStringRGB(load6color3));
				PlayerPrefs.SetString("GradientColor4", ColorUtility.ToHtmlStringRGB(load6color4));
				PlayerPrefs.SetString("GradientColor5", ColorUtility.ToHtmlStringRGB(load6color5));
				PlayerPrefs.SetString("GradientColor6", ColorUtility.ToHtmlStringRGB(load6color6));

				ColorSlider1.SetValueWithoutNotify(float.Parse(GradientDetails[7]));
				ColorSlider2.SetValueWithoutNotify(float.Parse(GradientDetails[8]));
				ColorSlider3.SetValueWithoutNotify(float.Parse(GradientDetails[9]));
				ColorSlider4.SetValueWithoutNotify(float.Parse(GradientDetails[10]));
				ColorSlider5.SetValueWithoutNotify(float.Parse(GradientDetails[11]));
				ColorSlider6.SetValueWithoutNotify(float.Parse(GradientDetails[12]));

				break;
			}

		// Persists the loaded locations, rebuilds the preview and pushes it to the background in
		// one step.
		SaveSliderValues();
		UpdateExampleGradient();
		ApplyGradient();
	}

	public void DeleteGradientPreset(int GradientNumber) {
		
		switch(GradientNumber) {
			
			case 1:
				PlayerPrefs.DeleteKey("SavedGradient1");
				GradientPresetLineCover1.SetActive(true);
				break;
				
			case 2:
				PlayerPrefs.DeleteKey("SavedGradient2");
				GradientPresetLineCover2.SetActive(true);
				break;
				
			case 3:
				PlayerPrefs.DeleteKey("SavedGradient3");
				GradientPresetLineCover3.SetActive(true);
				break;
				
			case 4:
				PlayerPrefs.DeleteKey("SavedGradient4");
				GradientPresetLineCover4.SetActive(true);
				break;
				
			case 5:
				PlayerPrefs.DeleteKey("SavedGradient5");
				GradientPresetLineCover5.SetActive(true);
				break;
				
			case 6:
				PlayerPrefs.DeleteKey("SavedGradient6");
				GradientPresetLineCover6.SetActive(true);
				break;
		}

		// Redrawing after deleting the key takes the empty-slot path, giving a white preview with
		// its cover.
		UpdatePresetGradient(GradientNumber);
	}
}
