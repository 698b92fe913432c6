/*
 * Shows the live score during play. Start applies the stored post-processing toggles and caches
 * the Text, then Update copies the shared score into it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;


public class Manage : MonoBehaviour
{

    Text text;
    public PostProcessVolume ppv;
    Vignette vignette;
    ChromaticAberration chromaticAberration;
    Bloom bloom;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        ppv.profile.TryGetSettings<Vignette>(out vignette);
        ppv.profile.TryGetSettings<ChromaticAberration>(out chromaticAberration);
        ppv.profile.TryGetSettings<Bloom>(out bloom);
        vignette.active = GlobalSettings.vig;
        chromaticAberration.active = GlobalSettings.chrom;
        bloom.active = GlobalSettings.bloom;

        text = GetComponent<Text>();
        // The text starts white; Update only ever changes it to green or red, never back.
        text.color = Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        text.text = Bullet.score.ToString();
        // Both checks run in order, so above 999 the red overwrites the green set just before.
        if (Bullet.score > 99)
        {
            text.color = Color.green;
        }
        if (Bullet.score > 999)
        {
            text.color = Color.red;
        }

    }
}
