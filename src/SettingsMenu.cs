/*
 * Runs the settings screen for three post-processing effects stored in static GlobalSettings
 * fields, which the other screens read in Start. Start copies the stored values into the toggles
 * and this volume. Each toggle callback writes its toggle back to the store and to the matching
 * effect.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class SettingsMenu : MonoBehaviour
{
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    Bloom bloom;
    ChromaticAberration chromaticAberration;
    Vignette vignette;

    public PostProcessVolume ppv;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        // toggle1 maps to chromatic aberration, toggle2 to vignette and toggle3 to bloom. Setting
        // isOn here can fire a toggle's change event before the effects below are fetched.
        toggle1.isOn = GlobalSettings.chrom;
        toggle2.isOn = GlobalSettings.vig;
        toggle3.isOn = GlobalSettings.bloom;
        ppv.profile.TryGetSettings<Vignette>(out vignette);
        ppv.profile.TryGetSettings<ChromaticAberration>(out chromaticAberration);
        ppv.profile.TryGetSettings<Bloom>(out bloom);
        vignette.active = GlobalSettings.vig;
        chromaticAberration.active = GlobalSettings.chrom;
        bloom.active = GlobalSettings.bloom;
    }

    public void setToggle1()
    {
        // The effect is fetched again here because a change event raised from Start can arrive
        // before the field is cached.
        ppv.profile.TryGetSettings<ChromaticAberration>(out chromaticAberration);
        GlobalSettings.chrom = toggle1.isOn;
        chromaticAberration.active = GlobalSettings.chrom;
    }
    public void setToggle2()
    {
        ppv.profile.TryGetSettings<Vignette>(out vignette);
        GlobalSettings.vig = toggle2.isOn;
        vignette.active = GlobalSettings.vig;
    }
    public void setToggle3()
    {
        ppv.profile.TryGetSettings<Bloom>(out bloom);
        GlobalSettings.bloom = toggle3.isOn;
        bloom.active = GlobalSettings.bloom;
    }
    public void OnButtonClick()
    {
        SceneManager.LoadScene(0);
    }
   
}
/// <summary>
/// All three start true, so every effect is on until changed. Static fields keep their values
/// across scene loads but not between runs.
/// </summary>
public class GlobalSettings : MonoBehaviour
{
    public static bool chrom = true;
    public static bool bloom = true;
    public static bool vig = true;
}
