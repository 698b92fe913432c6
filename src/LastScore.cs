/*
 * Shows the final score on the end screen after applying the stored post-processing toggles to the
 * scene's volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class LastScore : MonoBehaviour
{

    public PostProcessVolume ppv;
    Vignette vignette;
    ChromaticAberration chromaticAberration;
    Bloom bloom;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        // TryGetSettings leaves the field null when the profile lacks that effect, so the lines
        // below assume the profile holds all three.
        ppv.profile.TryGetSettings<Vignette>(out vignette);
        ppv.profile.TryGetSettings<ChromaticAberration>(out chromaticAberration);
        ppv.profile.TryGetSettings<Bloom>(out bloom);
        vignette.active = GlobalSettings.vig;
        chromaticAberration.active = GlobalSettings.chrom;
        bloom.active = GlobalSettings.bloom;

        GetComponent<Text>().text = "score is " + Bullet.score.ToString();
        // Zero or less is white, above 99 is green and above 999 is red. Scores from 1 to 99 keep
        // the Text's own colour.
        if (Bullet.score <= 0)
            transform.GetComponent<Text>().color = Color.white;
        if (Bullet.score > 99)
        {
            GetComponent<Text>().color = Color.green;
        }
        if (Bullet.score > 999)
        {
            GetComponent<Text>().color = Color.red;
        }
    }
}
